/// <summary>
/// A slot of the lottery dial, drawn by its weight.
/// </summary>
public class LotteryConfig
{
    public int ID;
    public int ItemId;
    public int ItemNum;
    public int Weight;
}
