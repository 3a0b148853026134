/*
 * Hides the tip object at start and reactivates it before each Show, since TipsMediator
 * deactivates itself when its animation ends.
 */
using UnityEngine;

public class TipsSystem
{
    private TipsMediator mediator;

    public TipsSystem(GameObject node)
    {
        mediator = node.GetComponent<TipsMediator>();
        mediator.gameObject.SetActive(false);
    }

    public void Show(string content)
    {
        mediator.gameObject.SetActive(true);
        mediator.Show(content);
    }
}
