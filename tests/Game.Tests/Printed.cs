using System;
using System.IO;

/// <summary>What the game and its stand-ins print (log:, ad:, share:, analytics: lines) while an action runs.</summary>
public static class Printed
{
    public static string By(Action action)
    {
        TextWriter console = Console.Out;
        var lines = new StringWriter();
        Console.SetOut(lines);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return lines.ToString();
    }
}
