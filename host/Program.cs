using System;
using System.Globalization;

/// <summary>
/// The start: plays the Unity host's part for the game.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.WriteLine("host: not ready yet");
        return 0;
    }
}
