/*
 * Holds the game's palette. GameColor is a ScriptableObject that lists ColorDef entries, and
 * ColorsController takes such a list and indexes it by id into colour and dark-text lookups. The
 * negative constants mark special ids that sit outside the palette, such as NONE, which
 * GetIndexByName returns for unknown names.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Core;

public class ColorsController
{
    public const int NONE = -1;
    public const int RAINBOW = -2;
    public const int ERASER = -3;
    public const int SMILE = -4;

    public const int ID_STANDARD = 0;
    public const int ID_YELLOW = 1;
    public const int ID_GREEN = 2;
    
    public const int ID_RED = 6;

    private Dictionary<int, Color> colors;
    private Dictionary<int, bool> darkTexts;

    public ColorsController(List<ColorDef> defs)
    {
        Init(defs);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate id, so each ColorDef id must be
    /// unique.
    /// </summary>
    private void Init(List<ColorDef> defs)
    {
        colors = new Dictionary<int, Color>();
        darkTexts = new Dictionary<int, bool>();

        for (int a = 0; a < defs.Count; a++)
        {
            colors.Add(defs[a].id, new Color(defs[a].r, defs[a].g, defs[a].b, defs[a].a));
            darkTexts.Add(defs[a].id, defs[a].darkText);
        }
    }

    public Color GetColorByName(int id)
    {
        Color color;
        if (colors.TryGetValue(id, out color))
            return color;
        // An unknown id yields fully transparent black.
        return new Color(0, 0, 0, 0);
    }

    public bool IsDarkLabel(int id)
    {
        bool value;
        if (darkTexts.TryGetValue(id, out value))
            return value;
        // An unknown id defaults to dark text.
        return true;
    }

    public int GetRandomColor(int count)
    {
        // Random.Range with ints excludes the upper bound, so this picks the entry at enumeration
        // position 1 to count and never position 0. count must be smaller than the number of
        // entries, or ElementAt throws.
        return colors.ElementAt(UnityEngine.Random.Range(1, count + 1)).Key;
    }
}

[Serializable]
public class GameColor : ScriptableObject
{
    public List<ColorDef> colors;

    public GameColor()
    {
        colors = new List<ColorDef>();
    }

    public int GetIndexByName(string name)
    {
        foreach (ColorDef c in colors)
        {
            if (c.name == name)
            {
                return c.id;
            }
        }
        // No name matches.
        return ColorsController.NONE;
    }

    /// <summary>
    /// Indexes the list by position, not by id. Each channel is scaled to 0–255, so r 1, g 0.2 and
    /// b 0 give 0xFF3300.
    /// </summary>
    public string GetColorHex(int colorIndex)
    {
        return String.Format("0x{0:X2}{1:X2}{2:X2}", Mathf.RoundToInt(colors[colorIndex].r * 255), Mathf.RoundToInt(colors[colorIndex].g * 255), Mathf.RoundToInt(colors[colorIndex].b * 255));
    }
}

[Serializable]
public class ColorDef
{
    public int id;
    public string name;
    public float r;
    public float g;
    public float b;
    public float a;
    public bool darkText;

    public ColorDef(int id, string name, float r, float g, float b, float a, bool darkText)
    {
        this.id = id;
        this.name = name;
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
        this.darkText = darkText;
    }
}
