/*
 * Keeps three separate string-keyed maps for ints, bools and strings, so the same key can hold one
 * value of each type at once. The Add methods insert or overwrite. The Get methods index directly,
 * so reading a key that was never added throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Linq;

//class to pass and fetch data (string, int, bool) to/from screens
public class ScrData
{
    Dictionary<string, int> ints = new Dictionary<string, int>();
    Dictionary<string, bool> bools = new Dictionary<string, bool>();
    Dictionary<string, string> strings = new Dictionary<string, string>();

    public ScrData()
    {
    }

    /// <summary>
    /// A second call with the same key replaces the earlier value instead of throwing.
    /// </summary>
    public void AddInt(string key, int value)
    {
        if (!ints.ContainsKey(key))
        {
            ints.Add(key, value);
        }
        else
        {
            ints[key] = value;
        }
    }

    public void AddBool(string key, bool value)
    {
        if (!bools.ContainsKey(key))
        {
            bools.Add(key, value);
        }
        else
        {
            bools[key] = value;
        }
    }

    public void AddString(string key, string value)
    {
        if (!strings.ContainsKey(key))
        {
            strings.Add(key, value);
        }
        else
        {
            strings[key] = value;
        }
    }

    public string GetString(string key)
    {
        return strings[key];
    }

    public int GetInt(string key)
    {
        return ints[key];
    }

    public bool GetBool(string key)
    {
        return bools[key];
    }
}
