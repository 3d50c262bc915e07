using System.IO;
using UnityEngine;

/// <summary>A fresh game on a new save, started through the host as the program starts it.</summary>
public static class TestGame
{
    // The save may be given some int values first, e.g. ("Level", 31).
    public static GameHost Start(params (string key, int value)[] prefs)
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        PlayerPrefs.Open(folder);
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        PlayerPrefs.Save();
        return new GameHost(folder);
    }

    // A drag back and down from player 1's bow, released: the player's shot.
    public static void Fire(GameHost host)
    {
        host.Wait(1);
        host.Run("touch Began 400 300");
        host.Run("touch Moved 300 250");
        host.Run("touch Ended 300 250");
    }

    // The player's shot, then the arrow strikes.
    public static string Shoot(GameHost host, string target, string part)
    {
        Fire(host);
        return host.Run("hit " + target + " " + part);
    }
}
