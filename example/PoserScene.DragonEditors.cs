// The dragon editors' part of the example scene: the wing editor's tabs (4 finger groups, 3 joints) and its
// 12 joint marks on the wing diagram, and the foot editor's 4 toe tabs.
//
// Typed lines (a dragon from its pack selected, see PoserScene.Dlc.cs):
//   wings: `click poserMainManager OnClickOpenWingEdit 0` (0 left, 1 right), `click PoserTapElementController@WingGroup1
//     OnClickThis`, `... @WingJoint2 OnClickThis`, `slider UISlider@sliderX 0.8 30` (also sliderY, sliderZ),
//     `click PoserWingEditManager MirrorWings`, `... Undo`, `... Redo`, `... Reset`, `... OnClickClose`;
//   feet: a leg joint tapped (`tap highlight_R_Thigh`), `click poserMainManager OnClickOpenDragonFootEdit` (that leg's foot),
//     `click PoserTapElementController@ToeGroup1 OnClickThis`, `slider UISlider@sliderToeX 0.8 30` (also sliderToeY,
//     sliderToeZ, sliderClaw), `click DragonFootEditManager Mirror`, `... Reset`, `... Undo`, `... OnClickClose`.
using UnityEngine;

public partial class PoserScene
{
    partial void ConfigureDragonEditors()
    {
        PoserWingEditManager wings = Manager.wingEditManager;
        wings.GroupSelector = Tabs("WingGroup", 4, wings.gameObject);
        wings.JointSelector = Tabs("WingJoint", 3, wings.gameObject);
        wings.spriteJoint = new GameObject[12];
        for (int i = 0; i < 12; i++)
            wings.spriteJoint[i] = Child("WingJointMark" + i, wings.gameObject);
        // the sliders rest at the centre (they turn a joint while off it)
        foreach (UISlider slider in new[] { wings.sliderX, wings.sliderY, wings.sliderZ })
            slider.value = 0.5f;

        DragonFootEditManager feet = Manager.dragonFootEditManager;
        feet.ToeGroup = Tabs("ToeGroup", 4, feet.gameObject);
        foreach (UISlider slider in new[] { feet.sliderToeX, feet.sliderToeY, feet.sliderToeZ, feet.sliderClaw })
            slider.value = 0.5f;
    }

    static PoserTapElementController[] Tabs(string name, int count, GameObject parent)
    {
        var tabs = new PoserTapElementController[count];
        for (int i = 0; i < count; i++)
            tabs[i] = Add<PoserTapElementController>(Child(name + i, parent));
        return tabs;
    }
}
