/// <summary>
/// The stages of a battle, in order.
/// </summary>
public enum GameState
{
    Prepare,
    Fight,
    Settlement,
    Over,
}
