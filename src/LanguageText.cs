/*
 * UI Text refilled from AppData by its ID on OnChangeLanguage.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageText : Text
{
	[SerializeField]
	public string ID;

	public void OnChangeLanguage()
	{
		string value = AppData.GetLangStr(ID);
		text = value;
	}
}
