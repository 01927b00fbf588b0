using System.Diagnostics;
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

    // A new session taken to the idle main screen, with these DLC packs already in its data folder.
    public static PoserSession Started(params string[] packs)
    {
        var s = new PoserSession();
        try
        {
            Directory.CreateDirectory(s.DataDir);
            foreach (string pack in packs)
                File.Copy(Path.Combine(AppContext.BaseDirectory, "AssetBundles", pack), Path.Combine(s.DataDir, pack));
            s.StartToMainScreen();
            return s;
        }
        catch
        {
            s.Dispose();
            throw;
        }
    }

    // Starts the app (again): a fresh engine and scene (a new process: the quality settings start over),
    // the stored options read from the data folder.
    public PoserScene Start()
    {
        QualitySettings.antiAliasing = 0;
        Scene = PoserStart.Run();
        Commands = new Commands(output);
        return Scene;
    }

    // Starts the app and goes on to the idle main screen: the privacy consent where it is asked, the start button,
    // then 1.5 s for the first layout.
    public void StartToMainScreen()
    {
        Start();
        if (Manager.privacyPolicyPopup.gameObject.activeSelf)
            Lines("click PoserPrivacyPolicyPopup OnClickCheckAgree", "click PoserPrivacyPolicyPopup OnClickAgree");
        Lines("click PoserStartMenu OnClickStart", "frames 90");
    }

    // Main menu button 0, the figure's button (0 male, 1 female, ...), the start pose's button.
    public poserModelController AddFigure(int figure = 0, int startPose = 0)
    {
        int count = Manager.myLoadedModelList.Count;
        Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Item" + figure + " OnClickThis",
            "click StartPoseElementController@StartPose" + startPose + " OnClickThis");
        Assert.Equal(count + 1, Manager.myLoadedModelList.Count);
        return Manager.myLoadedModelList[count];
    }

    // The first figure with the first start pose, then a tap on its left hand.
    public poserModelController FigureWithLeftHandSelected()
    {
        poserModelController model = AddFigure();
        Lines("frames 2", "tap highlight_LeftHand");
        Assert.Equal(0, Manager.curSelectedHandSide);
        Assert.Same(model, Manager.curSelectedModel);
        return model;
    }

    // Main menu button 0, the model selector's category (0 figures, 1 horses, 2 dragons, 3 vehicles) and its item.
    public void Pick(int category, int item)
    {
        Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Category" + category + " OnClickThis",
            "click PoserTapElementController@Item" + item + " OnClickThis");
    }

    // Yes on the download popup, then frames while it stays open.
    public void Download()
    {
        Lines("click poserPopupController OnClickYes");
        for (Stopwatch watch = Stopwatch.StartNew(); Manager.popupManager.gameObject.activeSelf && watch.Elapsed.TotalSeconds < 20;)
            Lines("frames 1");
    }

    // Picks from the model selector, downloading the pack first where it is missing.
    public void AddFromPack(int category, int item)
    {
        Pick(category, item);
        if (Manager.popupManager.gameObject.activeSelf)
            Download();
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
