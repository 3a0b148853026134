/// <summary>
/// ForceOrder variant that hands off to NormalCastOrder, so an attack-speed-scaled cast follows.
/// </summary>
public class NormalForceOrder : ForceOrder
{
  
    public NormalForceOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }
    
    protected override CastOrder CreateCastAction()
    {
        return source.GetOrder<NormalCastOrder>();
    }
}
