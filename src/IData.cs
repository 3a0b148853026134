using System;
using System.Collections.Generic;

/// <summary>
/// Base of the game's data: changeProperty marks an event as changed, with its arguments, and
/// commit tells each marked event's listeners once, in the order the changes were made.
/// </summary>
public class IData
{
    private Dictionary<string, List<Action<object[]>>> listeners = new Dictionary<string, List<Action<object[]>>>();
    private List<KeyValuePair<string, object[]>> changes = new List<KeyValuePair<string, object[]>>();

    public void regist(string eventName, Action<object[]> handler)
    {
        List<Action<object[]>> handlers;
        if (!listeners.TryGetValue(eventName, out handlers))
        {
            handlers = new List<Action<object[]>>();
            listeners.Add(eventName, handlers);
        }
        handlers.Add(handler);
    }

    public void unregist(string eventName, Action<object[]> handler)
    {
        List<Action<object[]>> handlers;
        if (listeners.TryGetValue(eventName, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    /// <summary>
    /// A second change of the same event before commit replaces the arguments of the first.
    /// </summary>
    public void changeProperty(string eventName, params object[] args)
    {
        changes.RemoveAll(c => c.Key == eventName);
        changes.Add(new KeyValuePair<string, object[]>(eventName, args));
    }

    public void commit()
    {
        var committed = changes;
        changes = new List<KeyValuePair<string, object[]>>();
        foreach (var change in committed)
        {
            List<Action<object[]>> handlers;
            if (listeners.TryGetValue(change.Key, out handlers))
            {
                foreach (var handler in handlers.ToArray())
                {
                    handler(change.Value);
                }
            }
        }
    }
}
