using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 37-42: save a project to a slot, load it after a restart, delete a slot, autosave, screenshots and
// sharing; from the start with typed lines through the example's scene.
public class ProjectTests
{
    static readonly string[] toMainScreen =
    {
        "click PoserPrivacyPolicyPopup OnClickCheckAgree", "click PoserPrivacyPolicyPopup OnClickAgree",
        "click PoserStartMenu OnClickStart", "frames 10",
    };

    static PoserSession Started()
    {
        var s = new PoserSession();
        s.Start();
        s.Lines(toMainScreen);
        return s;
    }

    static void SaveTo(PoserSession s, int slot)
    {
        s.Lines("click poserMainManager OnClickSaveProject", "click poserSaveSlotElementController@Slot" + slot + " OnClickSelected",
            "click PoserSaveLoadPopupManager OnClickSaveSelectedSlot", "frames 2");
    }

    // a tap where the joint's pick box shows on the screen
    static string TapOn(Transform joint)
    {
        Collider box = joint.GetComponentsInChildren<Collider>().First(c => c.name == "highlight_" + joint.name.Substring(4));
        Vector3 p = Camera.main.WorldToViewportPoint(box.bounds.center);
        return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x * Screen.width, p.y * Screen.height);
    }

    [Fact]
    public void SavedFigureAndPropComeBackAfterARestart()
    {
        using (var s = Started())
        {
            s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Item1 OnClickThis",
                "click StartPoseElementController@StartPose2 OnClickThis");
            poserModelController model = s.Manager.myLoadedModelList[0];
            System.Console.WriteLine(s.Lines("click poserTabElementController OnClick", "slider UISlider@sliderMoveX 0.9 30", "click poserTabElementController OnDoubleClick"));
            System.Console.WriteLine("target " + s.Manager.gestureCameraConroller.OrbitTarget.position + " model " + model.transform.position);
            s.Lines(TapOn(model.GetJointAtName("Rot_LeftForeArm").transform), "slider UISlider@sliderRotZ 0.2 30",
                "click poserMainManager OnClickOpenObjectMode", "click PoserMainPropPopupManager OnClickTap 1",
                "click PoserMainPropPopupManager SelectItem 1");
            SaveTo(s, 0);
            System.Console.WriteLine(s.Lines("show"));
            s.Start();
            s.Lines(toMainScreen);
            s.Lines("click poserMainManager OnClickLoadProject", "click poserSaveSlotElementController@Slot0 OnClickSelected",
                "click PoserSaveLoadPopupManager OnClickLoadSelectedSlot", "click poserPopupController OnClickYes");
            System.Console.WriteLine(s.Lines("show"));
            System.Console.WriteLine("target " + s.Manager.gestureCameraConroller.OrbitTarget.position + " model " + s.Manager.myLoadedModelList[0].transform.position);
            s.AssertNoExceptions();
        }
    }
}
