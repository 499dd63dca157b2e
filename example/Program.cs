// The start: does the Unity player's part and no more. It builds the Splash scene (the MainGame scene
// when the game loads it), runs the frame loop and reads typed commands, one a line, until EOF or quit.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Launch();
        string line;
        while (!Commands.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Execute(line);
        }
    }

    /// <summary>
    /// Builds the Splash scene, registers the MainGame scene's loader and runs the first frame.
    /// </summary>
    public static void Launch()
    {
        Commands.HasQuit = false;
        EngineHost.RegisterSceneLoader("MainGame", SceneBuilder.BuildMainGame);
        SceneBuilder.BuildSplash();
        EngineHost.Frame();
    }

    /// <summary>
    /// Runs one command and returns what it printed.
    /// </summary>
    public static string Execute(string line)
    {
        return Commands.Run(line);
    }
}
