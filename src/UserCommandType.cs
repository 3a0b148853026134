/// <summary>
/// The routes of the game's commands.
/// </summary>
public enum UserCommandType
{
    updateprogress,
}
