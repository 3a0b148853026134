/// <summary>
/// Battle overrides set by the GM panel and the battle mode screen.
/// </summary>
public static class GMConfig
{
    // -1: no override, the enemy count comes from the game config.
    public static int AI_COUNT = -1;
    // The career the enemies are drawn from; Normal: any.
    public static CareerType AI_Career = CareerType.Normal;
}
