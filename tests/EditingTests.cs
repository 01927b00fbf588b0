using System.Globalization;
using System.Text;
using UnityEngine;
using Xunit;

public class EditingTests
{
    static PoserSession Started()
    {
        var s = new PoserSession();
        s.Start();
        s.Lines("click PoserPrivacyPolicyPopup OnClickCheckAgree", "click PoserPrivacyPolicyPopup OnClickAgree",
            "click PoserStartMenu OnClickStart", "frames 10");
        return s;
    }

    static string J(poserModelController m) => string.Join(" ", m.myJointsList.ConvertAll(j => j.name.Substring(4) + j.transform.localEulerAngles));

    static void Download(PoserSession s)
    {
        s.Lines("click poserPopupController OnClickYes");
        var w = System.Diagnostics.Stopwatch.StartNew();
        while (s.Manager.popupManager.gameObject.activeSelf && w.Elapsed.TotalSeconds < 20)
            s.Lines("frames 1");
    }

    [Fact]
    public void Probe2()
    {
        var o = new StringBuilder();
        using (var s = Started())
        {
            s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Item0 OnClickThis", "click StartPoseElementController@StartPose2 OnClickThis");
            var m = s.Manager.curSelectedModel;
            o.AppendLine("low " + m.GetLowestParts() + " icon " + s.Manager.myModels_UISelector.myChildren[0].name);
            o.AppendLine(s.Lines("click poserMainManager OnClickOpenModelMenu", "click poserMainManager OnClickModelMenu_ResetPose", "show", "click poserPopupController OnClickYes"));
            o.AppendLine("reset " + J(m) + " hist " + s.Manager.myWorkHitoryList.Count);
            o.AppendLine(s.Lines("click poserMainManager UndoWork"));
            o.AppendLine("undo " + J(m));
            o.AppendLine(s.Lines("click poserMainManager OnClickModelMenu_ResetPose", "click poserPopupController OnClickNo", "show"));
            o.AppendLine(s.Lines("slider UISlider@sliderMoveY 0.9 30", "slider UISlider@sliderRotY 0.7 30", "click poserMainManager OnClickFindGround"));
            o.AppendLine("after " + m.transform.position + m.transform.eulerAngles + " low " + m.GetLowestParts());
            o.AppendLine(s.Lines("click poserMainManager UndoWork"));
            o.AppendLine("undo " + m.transform.position + m.transform.eulerAngles);
            o.AppendLine(s.Lines("click poserMainManager RedoWork"));
            o.AppendLine("redo " + m.transform.position + m.transform.eulerAngles);
            foreach (int cat in new[] { 1, 2, 3 })
            {
                o.AppendLine(s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Category" + cat + " OnClickThis", "click PoserTapElementController@Item0 OnClickThis"));
                Download(s);
                o.AppendLine(s.Lines("show"));
            }
            o.AppendLine(string.Join("\n", EngineHost.Exceptions) + string.Join("\n", s.Commands.HandlerExceptions));
        }
        File.WriteAllText("/tmp/ed/probe2.txt", o.ToString());
    }

    static string H(poserHorseController h) => "stir " + h.GetStirrupPosition(0) + h.GetStirrupScale(0) + h.GetStirrupPosition(1) + h.GetStirrupScale(1) + " " + string.Join(" ", h.myJointList.ConvertAll(j => j.name + j.transform.localEulerAngles)).Substring(0, 300);

    [Fact]
    public void Probe3()
    {
        var o = new StringBuilder();
        using (var s = Started())
        {
            foreach (int cat in new[] { 1, 2, 3 })
            {
                s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Category" + cat + " OnClickThis", "click PoserTapElementController@Item0 OnClickThis");
                Download(s);
            }
            var h = s.Manager.myLoadedHorseList[0];
            o.AppendLine(s.Lines("click PoserUISelectorController OnClickElement 2 0", "click poserMainManager OnClickOpenModelMenu", "show"));
            o.AppendLine(H(h));
            o.AppendLine(s.Lines("slider UISlider@sliderRotZ 0.8 30"));
            o.AppendLine(H(h) + " sel " + h.GetSelectedJointName());
            o.AppendLine(s.Lines("click poserMainManager OnClickAnimalMenu_Symm"));
            o.AppendLine("mirror " + H(h));
            o.AppendLine(s.Lines("click poserMainManager OnClickModelMenu_ResetPose"));
            o.AppendLine("reset " + H(h));
            o.AppendLine(s.Lines("click poserMainManager UndoWork"));
            o.AppendLine("undo " + H(h));
            o.AppendLine(s.Lines("click poserMainManager OnClickFindGround"));
            o.AppendLine("ground " + h.transform.position + " low " + h.GetLowestParts());
            o.AppendLine(s.Lines("click poserMainManager OnClickAnimalMenu_CopyPaste", "click poserMainManager OnClickAnimalMenu_CopyPaste"));
            o.AppendLine("horses " + string.Join(",", s.Manager.myLoadedHorseList.ConvertAll(x => x.uniqueID)));
            o.AppendLine(s.Lines("click PoserUISelectorController OnClickElement 4 0", "click poserMainManager OnClickVehicleMenu_CopyPaste"));
            s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Category3 OnClickThis", "click PoserTapElementController@Item0 OnClickThis");
            o.AppendLine("vehicles " + string.Join(",", s.Manager.myLoadedVehicleList.ConvertAll(x => x.uniqueID)));
            o.AppendLine(s.Lines("click PoserUISelectorController OnClickElement 3 0", "click poserMainManager OnClickAnimalMenu_CopyPaste", "click poserMainManager OnClickOpenModelMenu", "click poserMainManager OnClickModelMenu_DeleteModel", "show", "click poserPopupController OnClickYes", "show"));
            o.AppendLine("dragons " + string.Join(",", s.Manager.myLoadedDragonList.ConvertAll(x => x.uniqueID)) + " hist " + s.Manager.myWorkHitoryList.Count);
            o.AppendLine(string.Join("\n", EngineHost.Exceptions) + string.Join("\n", s.Commands.HandlerExceptions));
        }
        File.WriteAllText("/tmp/ed/probe3.txt", o.ToString());
    }

    [Fact]
    public void Probe()
    {
        var o = new StringBuilder();
        using (var s = Started())
        {
            s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Item0 OnClickThis", "click StartPoseElementController@StartPose2 OnClickThis");
            var m = s.Manager.curSelectedModel;
            o.AppendLine("dress " + m.EquipedDressID + " " + J(m));
            o.AppendLine(s.Lines("click poserMainManager OnClickOpenModelMenu", "click PoserUISelectorController OnClickModelUnderWear", "show"));
            m = s.Manager.curSelectedModel;
            o.AppendLine("dress " + m.EquipedDressID + " " + J(m) + " hist " + s.Manager.myWorkHitoryList.Count);
            o.AppendLine(s.Lines("click poserMainManager UndoWork"));
            m = s.Manager.curSelectedModel;
            o.AppendLine("dress " + m?.EquipedDressID + " n " + s.Manager.myLoadedModelList.Count);
            o.AppendLine(s.Lines("click poserMainManager OnClickModelMenu_Symm"));
            o.AppendLine("mirror " + J(m));
            o.AppendLine(s.Lines("click poserMainManager UndoWork"));
            o.AppendLine("undo " + J(m));
            o.AppendLine(s.Lines("click poserMainManager OnClickModelMenu_CopyPaste", "show"));
            o.AppendLine("n " + s.Manager.myLoadedModelList.Count + " " + string.Join(",", s.Manager.myLoadedModelList.ConvertAll(x => x.uniqueID)) + " icons " + s.Manager.myModels_UISelector.myChildren.Length);
            o.AppendLine(J(s.Manager.myLoadedModelList[1]));
            o.AppendLine(s.Lines("click poserMainManager OnClickModelMenu_DeleteModel", "show", "click poserPopupController OnClickYes", "show"));
            o.AppendLine("n " + s.Manager.myLoadedModelList.Count + " icons " + s.Manager.myModels_UISelector.myChildren.Length);
            o.AppendLine(s.Lines("click poserMainManager UndoWork", "frames 1", "show"));
            o.AppendLine("n " + s.Manager.myLoadedModelList.Count + " icons " + s.Manager.myModels_UISelector.myChildren.Length);
            o.AppendLine(s.Lines("click poserMainManager OnClickModelMenu_ResetPose", "show", "click poserPopupController OnClickYes", "show"));
            o.AppendLine(s.Lines("click poserMainManager UndoWork", "show"));
            o.AppendLine(s.Lines("slider UISlider@sliderMoveY 0.9 30", "show", "click poserMainManager OnClickFindGround", "show"));
            o.AppendLine(string.Join("\n", EngineHost.Exceptions) + string.Join("\n", s.Commands.HandlerExceptions));
        }
        File.WriteAllText("/tmp/ed/probe.txt", o.ToString());
    }
}
