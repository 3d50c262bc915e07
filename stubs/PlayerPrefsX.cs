// Stand-in for PlayerPrefsX (ArrayPrefs2): int arrays kept in PlayerPrefs as comma-separated text.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }

    public static int[] GetIntArray(string key)
    {
        string s = PlayerPrefs.GetString(key, "");
        return s == "" ? new int[0] : Array.ConvertAll(s.Split(','), int.Parse);
    }
}
