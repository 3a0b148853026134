/*
 * Writes one attribute line, name plus formatted value, into a Text label; the lifecycle overrides
 * only defer to the base mediator.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class AttributeItemMeditor : BaseMediator
{
    [SerializeField]
    private Text num;

    public void SetAttribute(int type, string name, float value)
    {
        // Type 2 is shown as a percentage, so 0.125 becomes "12.5%".
        if (type == 2)
        {
            num.text = name + "  " + (value * 100).ToString("#0.0") + "%";
        }
        else
        { 
            // A fractional value gets one decimal (3.5 shows "3.5"), while a whole value prints
            // bare (4 shows "4").
            if(value % 1 > 0)
            {
                num.text = name + "  " + value.ToString("#0.0");
            }
            else
            {
                num.text = name + "  " + value;
            }
           
        }
    }

    // 创建之前关联数据
    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    // 销毁之前关联数据
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
