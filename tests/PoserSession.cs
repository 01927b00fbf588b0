using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Shared by the tests: the example's start in a data folder of the test's own, and typed lines.
sealed class PoserSession : IDisposable
{
    readonly string oldDir = Environment.GetEnvironmentVariable("POSER_DATA_DIR");
    readonly StringWriter output = new StringWriter();
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "poser-test-" + Guid.NewGuid().ToString("N"));
    public PoserScene Scene;
    public Commands Commands;

    public PoserSession()
    {
        Environment.SetEnvironmentVariable("POSER_DATA_DIR", DataDir);
        PoserStart.Settings();
    }

    public poserMainManager Manager => Scene.Manager;

    // Starts the app (again): a fresh engine and scene, the stored options read from the data folder.
    public PoserScene Start()
    {
        Scene = PoserStart.Run();
        Commands = new Commands(output);
        return Scene;
    }

    // Runs the lines and gives back what they printed.
    public string Lines(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines)
            Commands.Run(line);
        return output.ToString().Substring(from);
    }

    public void AssertNoExceptions()
    {
        Assert.Empty(EngineHost.Exceptions);
        Assert.Empty(Commands.HandlerExceptions);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("POSER_DATA_DIR", oldDir);
        ObscuredPrefs.Reload();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
