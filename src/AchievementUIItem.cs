/*
 * Shows one achievement's unlocked state. Init reads a PlayerPrefs int keyed by the achievement's
 * name, sets a filled or empty star sprite and returns whether the achievement is unlocked.
 * GetTitle and GetDesc look up the localized texts through LanguageManager.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class AchievementUIItem : MonoBehaviour {
    [SerializeField] Achievement type;
    [SerializeField] tk2dSprite icon;
    [SerializeField] SmartLocalization.Editor.LocalizedTextPro3D textTitle;
    [SerializeField] SmartLocalization.Editor.LocalizedTextPro3D textDesc;

    public Achievement AchievementType
    {
        get { return type; }
    }

    
    public bool Init()
    {
       
		textDesc.textObject.text = textDesc.textObject.text.ToUpper ();

        // A stored 1 means unlocked, and a missing key reads as 0.
        if (PlayerPrefs.GetInt(type.ToString(), 0) == 1)
        {
            icon.SetSprite("stars/1");
            return true;
        }
        else
        {
            icon.SetSprite("stars/0");
            return false;
        }
    }

    public string GetTitle()
    {
        return LanguageManager.Instance.GetTextValue(textTitle.LocalizedKey);
    }

    public string GetDesc() 
    {
        return LanguageManager.Instance.GetTextValue(textDesc.LocalizedKey);
    }
}
