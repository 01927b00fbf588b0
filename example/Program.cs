// The start: does Unity's part. It points the settings at this machine, builds the main scene, runs its
// first frame (Awake, then Start), and plays the typed lines from standard input, frame by frame.
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using GameServer;
using UnityEngine;

public static class PoserStart
{
    static LocalGameServer server;

    // POSER_SERVER_URL: the game-server stand-in on loopback; POSER_DATA_DIR: a folder kept between runs.
    // Each only when unset.
    public static void Settings()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("POSER_SERVER_URL")))
        {
            server = new LocalGameServer();
            Environment.SetEnvironmentVariable("POSER_SERVER_URL", server.Start());
        }
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("POSER_DATA_DIR")))
            Environment.SetEnvironmentVariable("POSER_DATA_DIR", Path.Combine(Path.GetTempPath(), "poser-example"));
    }

    // A fresh engine, no banner up, and the stored options read again from the data folder (as after an app
    // restart), then the scene and its first frame.
    public static PoserScene Run(Action<PoserScene> configure = null)
    {
        EngineHost.Reset();
        ObscuredPrefs.Reload();
        Services.Ads.HideBanner();
        var scene = new PoserScene();
        if (configure != null)
            scene.Configurators.Add(configure);
        scene.Build();
        EngineHost.Step();
        return scene;
    }

    public static int Main()
    {
        Settings();
        Console.WriteLine("Poser example: data in " + Application.persistentDataPath + ", game server at "
            + Environment.GetEnvironmentVariable("POSER_SERVER_URL"));
        var commands = new Commands(Console.Out) { RealTime = true };
        Run();
        commands.Run("show");
        commands.RunAll(Console.In);
        // Leaving the app: the pause message, then the prefs written, as the engine does on quit.
        EngineHost.ApplicationPause(true);
        ObscuredPrefs.Save();
        server?.Stop();
        return 0;
    }
}
