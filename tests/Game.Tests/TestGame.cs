using System.IO;

/// <summary>A fresh game on a new, empty save, started through the host as the program starts it.</summary>
public static class TestGame
{
    public static GameHost Start()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        return new GameHost(prefs);
    }
}
