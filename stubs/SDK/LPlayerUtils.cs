// Stand-in for the publisher's SDK: saved ints over PlayerPrefs.
using UnityEngine;

public static class LPlayerUtils
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
