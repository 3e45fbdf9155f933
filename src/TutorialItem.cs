/*
 * Serializable tutorial entry: a level plus localization keys; the constructor takes title before
 * text.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialItem
{
    public int level;
    public string localizedKeyText;
    public string localizedKeyTextTitle;

    public TutorialItem(int level, string title, string text)
    {
        this.level = level;
        this.localizedKeyText = text;
        this.localizedKeyTextTitle = title;
    }
}
