/// <summary>
/// The box of the battle result screen: battles fill it with exp, and at MAX_EXP it opens.
/// </summary>
public class BattleResultBoxData : IData
{
    public const string EXP_CHANGE = "exp-change";
    public const int MAX_EXP = 100;

    public int exp;

    public void addExp(int value)
    {
        exp += value;
        changeProperty(EXP_CHANGE, exp);
    }

    public bool IsFull()
    {
        return exp >= MAX_EXP;
    }
}
