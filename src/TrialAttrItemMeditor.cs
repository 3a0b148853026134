/*
 * Formats one attribute row for the trial panel as "name:  value".
 */
using UnityEngine;
using UnityEngine.UI;

public class TrialAttrItemMeditor : BaseMediator
{
    [SerializeField]
    private Text attrTxt;
    public void SetAttribute(int type,string name, float value) {
        if(type == (int)AttributeType.None)
        {
            attrTxt.text = "";
            return;
        }
        // Percent HP is stored as a fraction, so 0.155 shows as "15.5%". Other values get one
        // decimal only when positive and fractional: 12.34 shows as "12.3" and 12 shows as "12".
        if(type== (int)AttributeType.PercentHP) {
            attrTxt.text = name + ":  " + (value*100).ToString("#0.0") + "%";
        }else {
            if(value % 1 > 0) {
                attrTxt.text = name + ":  " + value.ToString("#0.0");
            }else {
                attrTxt.text = name + ":  " + value;
            }
        }
    }
    public override RSG.IPromise DoInit ()
    {
        return base.DoInit ();
    }

    public override RSG.IPromise DoStart ()
    {
        return base.DoStart ();
    }

    public override RSG.IPromise DoStop ()
    {
        return base.DoStop ();
    }

}
