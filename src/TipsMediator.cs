/*
 * Show sets the text, rebuilds the layout at once so the size fits it, and restarts the tips
 * animation from the start. Update hides the object once the current state passes 95%.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsMediator : MonoBehaviour
{
    public Text text;
    public Image bg;
    public Animator anim;
    

    private const string tips = "tips";

    public void Show(string content)
    {
        text.text = content;
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.gameObject.GetComponent<RectTransform>());
        anim.Play(tips, 0, 0);
    }

    void Update()
    {
      
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime>0.95f)
        {
            this.gameObject.SetActive(false);
        }
    }
}
