/*
 * Starts a GameHost with prefs and www folders taken from the command line. It then feeds the host
 * standard input one line at a time and prints each non-empty answer. Input ends at end of file or
 * at a line reading quit, after which PlayerPrefs are saved.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project host -- [--prefs DIR] [--www DIR]`, then one command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = Path.Combine(GameHost.Folder, "prefs");
        string www = Path.Combine(GameHost.Folder, "www");
        // Flags are read in pairs. An unknown flag is skipped along with its value, and a trailing
        // flag with no value is ignored.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
            {
                prefs = args[i + 1];
            }
            else if (args[i] == "--www")
            {
                www = args[i + 1];
            }
        }
        var host = new GameHost(prefs, www);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output = host.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        PlayerPrefs.Save();
    }
}
