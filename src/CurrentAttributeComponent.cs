/// <summary>
/// An entity's state in a battle: hp, level, exp, kills and shown dan. IsCreateOver is set once it
/// has joined the battle.
/// </summary>
public class CurrentAttributeComponent : IData, IComp
{
    public const string HP_CHANGE = "hp-change";
    public const string KILL_COUNT_CHANGE = "kill-count-change";

    private float _hp;
    public float hp
    {
        get { return _hp; }
        set
        {
            if (_hp != value)
            {
                _hp = value;
                changeProperty(HP_CHANGE);
            }
        }
    }

    private int _killCount;
    public int killCount
    {
        get { return _killCount; }
        set
        {
            if (_killCount != value)
            {
                _killCount = value;
                changeProperty(KILL_COUNT_CHANGE);
            }
        }
    }

    public int level;
    public int exp;
    public int Dan;
    public int DeadCount;
    public bool IsCreateOver;

    public bool IsDead
    {
        get { return hp <= 0; }
    }
}
