using System;

/// <summary>
/// The game's log: Log writes a message to the console.
/// </summary>
public static class AppLog
{
    public static Action<object> Log = message => Console.Error.WriteLine(message);
}
