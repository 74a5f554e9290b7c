// The start: builds a scene ("game", the default, or "editor"), then reads one input a line from
// standard input and prints what the screen shows after each. At the end of the input it quits the
// way the engine does.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "game";
        string line;
        Host.Start(scene);
        Print("start");
        while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
        {
            Host.Input(line);
            Print(line);
        }
        if (!EngineHost.quitRequested) Application.Quit();
        return 0;
    }

    static void Print(string input)
    {
        Console.WriteLine("> " + input);
        foreach (string text in Host.Screen()) Console.WriteLine("  " + text);
    }
}
