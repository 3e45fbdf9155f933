/*
 * Stores tutorial entries as an asset and finds one by level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : ScriptableObject
{
    public List<TutorialItem> tutorials = new List<TutorialItem>();

    public Tutorial()
    {
        tutorials = new List<TutorialItem>();
    }

    /// <summary>
    /// The first entry with a matching level wins; null when none matches.
    /// </summary>
    public TutorialItem GetTutorialAtLevel(int level)
    {
        foreach(TutorialItem tutorial in tutorials)
        {
            if (tutorial.level == level)
                return tutorial;
        }
        return null;
    }
}
