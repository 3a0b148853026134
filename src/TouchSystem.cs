/*
 * Adds listeners that play the click sound before the handler runs. Each Regist adds another
 * listener, so registering twice runs both.
 */
using System;
using UnityEngine.Events;
using UnityEngine.UI;

public class TouchSystem
{
    private BaseApp app;
    public TouchSystem(BaseApp app)
    {
        this.app = app;
    }
    
    public void Regist(Button button, Action handler)
    {
        button.onClick.AddListener(() =>
        {
            app.audioSystem.PlayClickSound();
            handler();
        });
    }

    public void Regist(Toggle toggle, Action<bool> handler)
    {
        toggle.onValueChanged.AddListener(isOn =>
        {
            app.audioSystem.PlayClickSound();
            handler(isOn);
        });

    }
}
