// The start program: does the host's part (the manager prefab, the splash and hub scenes) of the MITEVIK generation,
// or of the older global-namespace one with the argument "older", runs the player loop from the splash until the
// hub "RMain" has loaded, printing the game's log, then quits as the app does.
using System;
using UnityEngine;

public static class Program {
    public static int Main(string[] args) {
        Host.echoLog = true;
        if (args.Length > 0 && args[0] == "older") GlobalGenScenes.OpenSplash();
        else GameScenes.OpenSplash();
        bool reached = Host.RunUntil(() => Host.sceneName == "RMain", 60f);
        Host.Run(1f);   // the hub's first second: Awake, Start, initTown
        Host.Quit();    // OnApplicationQuit: the manager saves the player data
        Console.WriteLine("Save folder: " + Application.persistentDataPath);
        foreach (var e in Host.exceptions) Console.WriteLine("Exception: " + e);
        if (!reached || Host.exceptions.Count > 0) {
            Console.WriteLine(reached ? "Exceptions were thrown." : "RMain was not reached.");
            return 1;
        }
        return 0;
    }
}
