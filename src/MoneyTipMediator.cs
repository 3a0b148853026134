using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coins a weapon has just earned, shown over its slot for a moment.
/// </summary>
public class MoneyTipMediator : MonoBehaviour
{
    private const float SHOW_TIME = 1f;

    [SerializeField]
    private Text moneyTxt;

    public void SetData(string money)
    {
        moneyTxt.text = "+" + BigNumUtils.ToString(money);
        CancelInvoke();
        Invoke("Hide", SHOW_TIME);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
