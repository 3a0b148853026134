/*
 * Central tick. Update advances two millisecond clocks, calls frameUpdate on every registered
 * object, then calls secondUpdate once each time a full second has built up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UpdateSystem
{
    public long serverTime;
    public long localTime;
    
    long _timeCount;
    float _secondCount;
    private List<UpdateAble> _updates = new List<UpdateAble>();
    
    public UpdateSystem()
    {
        localTime = Utils.GetTimeStamp();
        serverTime = localTime;
    }
    
    public void Update(float delta)
    {
        localTime +=(long) (delta * 1000);
        serverTime +=(long) (delta * 1000);
        // Walking backwards lets an object remove itself during its callback without another
        // object being skipped.
        for (int i = _updates.Count-1; i >=0; i--)
        {
            _updates[i].frameUpdate(delta);
        }
        _secondCount += delta;
        if (_secondCount - 1 >= 0)
        {
            for (int i = _updates.Count-1; i >=0; i--)
            {
                _updates[i].secondUpdate();
            }
            // Keeps the fraction: 0.6 + 0.6 = 1.2 fires once and leaves 0.2. A 2.5 second frame
            // still fires only once, leaving 0.5.
            _secondCount %= 1;
        }
    }

    /// <summary>
    /// Duplicates are ignored.
    /// </summary>
    public void regist(UpdateAble updateAble)
    {
        if (_updates.IndexOf(updateAble)<0)
        {
            _updates.Add(updateAble);
        }
    }

    public void unregist(UpdateAble updateAble)
    {
        if(_updates.IndexOf(updateAble) >= 0)
        {
            _updates.Remove(updateAble);
        }
    }

    public void stopAction(Action action)
    {
        for (int i = _updates.Count-1; i >=0 ; i--)
        {
            if (_updates[i].GetType()==action.GetType())
            {
                _updates.RemoveAt(i);
            }
        }
    }
}
