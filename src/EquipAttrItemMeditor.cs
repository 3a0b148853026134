/*
 * Shows one equipment attribute as "name:  value" in a Text label and reformats it on language
 * change. The public SetAttribute stores the attribute and goes through OnLanguageChange, which
 * looks up the localized name and calls the private overload.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class EquipAttrItemMeditor : BaseMediator
{
    [SerializeField]
    private Text num;

    private BaseFloatAttribute attribute;

    public void SetAttribute(BaseFloatAttribute attribute)
    {
        this.attribute = attribute;
        OnLanguageChange(null);
    }
    
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        if (attribute!=null)
        {
            SetAttribute(attribute.type, attribute.type == -1 ? "" : AppData.GetLangStr(attribute.GetNameKey()), attribute.value);
        }
    }

    private void SetAttribute(int type, string name, float value)
    {
        // Type -1 blanks the label; type 2 is a percentage (0.125 gives "12.5%"); other types show
        // one decimal only when fractional.
        if (type == -1)
        {
            num.text = "";
        }
        else if (type == 2)
        {
            num.text = name + ":  " + (value * 100).ToString("#0.0") + "%";
        }
        else
        { 
            if(value % 1 > 0)
            {
                num.text = name + ":  " + value.ToString("#0.0");
            }
            else
            {
                num.text = name + ":  " + value;
            }
        }
    }
}
