/*
 * Drives the progress bar each frame from the linked TransitionSystem. Time grows by the frame
 * delta and is capped at TotalTime, and the fill is their ratio, so 1 second of 2 shows half.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionMediator : MonoBehaviour
{
    public GameObject Logo;
    public Image progress;
    public Text text;

    public GameObject TipsNode;
    public Text Tips;
    
    public TransitionSystem system;

    public GameObject age; //适龄提示

    

    private void Update()
    {
      

        if (system == null) return;
            
        system.time += Time.deltaTime;
        if (system.time >= system.TotalTime)
            system.time = system.TotalTime;
        progress.fillAmount = system.time / system.TotalTime;
    }
}
