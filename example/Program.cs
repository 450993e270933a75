// The start program: does the host's part (the Game Prefab resource, the splash and hub scenes), runs the player
// loop from the splash until the hub "RMain" has loaded, printing the game's log, then quits as the app does.
using System;
using UnityEngine;

public static class Program {
    public static int Main() {
        Host.echoLog = true;
        GameScenes.OpenSplash();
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
