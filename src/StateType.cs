/// <summary>
/// The states of a computer fighter's FSM.
/// </summary>
public enum StateType
{
    Enter,
    Patrol,
    Chase,
    Escape,
    Death,
}
