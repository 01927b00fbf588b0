// The animation part of the example scene: the clip categories (animPresetCategory: three human tabs, the
// horse's and the dragon's, each a PoserAnimationGroupController with one PoserAnimController child a clip,
// named as the states of the packs' animator controllers), and the animation layer (groupLayer3): its
// PoserAnimationManager, the clip list (the animation popup) and the accept / cancel panel.
using UnityEngine;

public partial class PoserScene
{
    static readonly string[] animControllers = { "human_animator", "human_animator", "human_animator", "horse_animator", "dragon_animator" };
    static readonly string[][] animClips =
    {
        new[] { "basic_wave", "basic_bow" }, new[] { "bboy_freeze" }, new[] { "boxing_guard" }, new[] { "horse_rear" }, new[] { "dragon_roar" },
    };

    partial void ConfigureAnimation()
    {
        poserMainManager m = Manager;
        GameObject categories = Child("AnimPresetCategory", ManagerObject);
        m.animPresetCategory = new GameObject[animClips.Length];
        for (int i = 0; i < animClips.Length; i++)
        {
            GameObject group = Child("AnimGroup_" + i, categories);
            foreach (string clip in animClips[i])
                Add<PoserAnimController>(Child(clip, group)).animName = clip;
            var controller = Add<PoserAnimationGroupController>(group);
            controller.categoryStringIndex = -1;
            controller.iconName = "Img_PoserUI_Icon_Animation_{0}";
            controller.animatorName = animControllers[i];
            m.animPresetCategory[i] = group;
        }

        var layer = Add<PoserAnimationManager>(m.groupLayer3);
        m.myAnimPopup.transform.parent = m.groupLayer3.transform;
        layer.clipPanel = m.myAnimPopup;
        layer.controlPanel = Panel(Child("AnimControlPanel", m.groupLayer3), 5);
        layer.controlPanel.SetActive(false);
        Add<UILabel>(Child("Accept", layer.controlPanel)).text = "Accept";
        Add<UILabel>(Child("Cancel", layer.controlPanel)).text = "Cancel";
    }
}
