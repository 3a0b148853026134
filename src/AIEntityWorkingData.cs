using System.Collections.Generic;
using BehaviorTree;

/// <summary>
/// What a computer fighter's AI works with: the fighter, its battle, its FSM, when its skill slots
/// open (seconds into the fight) and how far a mate looks for crates.
/// </summary>
public class AIEntityWorkingData : BTWorkingData
{
    public BattleEntity player;
    public BattleData battleData;
    public Dictionary<int, float> skillOpenTimes = new Dictionary<int, float>();
    public float MateFindBoxRange;

    private FSMComponent _fsm;
    public FSMComponent fsm
    {
        get
        {
            if (_fsm == null)
            {
                _fsm = new FSMComponent(this);
            }
            return _fsm;
        }
    }
}
