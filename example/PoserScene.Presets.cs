// The body-pose presets' part of the example scene: BodyPresetCategory (figure presets: each a
// poserBodyPresetGorupController whose children carry RenewalPoserPresetController with joint angles, in
// poserModelController's joint order), AnimalPresetCategory (0 the horse's, 1 the dragon's: children with
// PresetHorseController / PresetDragonController, already captured, for the packs' 36- and 106-joint rigs), and
// the popup's include-props toggle. The popup loads its pack buttons, tabs and slots from src/Resources
// (PrefabUI_PosePack, PoseTabElement, PrefabUI_ModelPoseSlot).
//
// Typed lines (a figure, horse or dragon selected): `click poserMainManager OnClickOpenModelPresetPopup`,
// `click poserModelPresetLoadPopupManager onClickTap 1` (a tab; pack 1 shows tabs 0 and 1, `OnClickCategory 2`
// shows tab 2, 7 the fantasy tab 3), `... SelectItem 3` (a slot: the preset goes on at once), `...
// onClickAttachedProp` (include the hand props), `... onClickClose` (accept: one undo step and the autosave).
// Free users: tab 0 presets 0-7 free, 8-13 locked (the slot asks for an ad; its reward opens them a while), 14 pro
// only; tab 1 0-3 free, 4 locked; tabs 2 and 3 locked.
using UnityEngine;

public partial class PoserScene
{
    const int HorseJoints = 36, DragonJoints = 106;

    partial void ConfigurePresets()
    {
        poserMainManager m = Manager;
        GameObject holder = Child("BodyPresetCategory", ManagerObject);
        m.BodyPresetCategory = new[]
        {
            BodyGroup(holder, 1, 15, -1), BodyGroup(holder, 1, 5, 0), BodyGroup(holder, 2, 3, -1), BodyGroup(holder, 7, 2, 1),
        };

        GameObject animals = Child("AnimalPresetCategory", ManagerObject);
        GameObject horses = Group(animals, 1, false), dragons = Group(animals, 2, false);
        for (int n = 1; n <= 3; n++)
        {
            var horse = Add<PresetHorseController>(Child("HorsePose_" + n, horses));
            horse.isExportDone = true;
            for (int j = 0; j < HorseJoints; j++)
                horse.listJoints.Add(j % 6 == 1 ? new Vector3(0f, 0f, 8f * n) : Vector3.zero);
            horse.StirrupPositionLeft = new Vector3(0.2f, -0.45f - 0.05f * n, 0.3f);
            horse.StirrupPositionRight = new Vector3(0.2f, -0.45f - 0.05f * n, -0.3f);
            horses.GetComponent<poserBodyPresetGorupController>().myChildrenPose.Add(horse.gameObject);

            var dragon = Add<PresetDragonController>(Child("DragonPose_" + n, dragons));
            dragon.isExportDone = true;
            for (int j = 0; j < DragonJoints; j++)
                dragon.listJoints.Add(j % 10 == 3 ? new Vector3(0f, 6f * n, 0f) : Vector3.zero);
            dragons.GetComponent<poserBodyPresetGorupController>().myChildrenPose.Add(dragon.gameObject);
        }
        m.AnimalPresetCategory = new[] { horses, dragons };

        Fill(Add<poserToggleButtonController>(m.modelPosePopupManager.objToggleIncludeProps));
    }

    GameObject Group(GameObject holder, int category, bool props)
    {
        var group = Add<poserBodyPresetGorupController>(Child("PresetGroup_" + holder.transform.childCount, holder));
        group.category = category;
        group.isAttachedProps = props;
        group.iconName = "Img_PoserUI_Icon_BodyPose_" + category + "_";
        return group.gameObject;
    }

    // the presets turn legs, spine, head and arms further with each one; propCategory >= 0: hand props of that kind
    GameObject BodyGroup(GameObject holder, int category, int count, int propCategory)
    {
        GameObject group = Group(holder, category, propCategory >= 0);
        for (int p = 0; p < count; p++)
        {
            var pose = Add<RenewalPoserPresetController>(Child("Pose_" + p, group));
            float n = p + 1;
            for (int j = 0; j < JointCount; j++)
                pose.myJointList.Add(Vector3.zero);
            pose.myJointList[1] = new Vector3(-3f * n, 0f, 0f);
            pose.myJointList[10] = new Vector3(2f * n, 0f, 0f);
            pose.myJointList[12] = new Vector3(0f, 3f * n, 0f);
            pose.myJointList[14] = new Vector3(0f, 0f, 5f * n);
            pose.myJointList[18] = new Vector3(0f, 0f, -5f * n);
            for (int j = 0; j < SubJointCount; j++)
                pose.mySubJoints.Add(Vector3.zero);
            pose.leftHandIndex = pose.rightHandIndex = p % 4;
            pose.EquipLeftHandPropCategory = pose.EquipRightHandPropCategory = propCategory;
            pose.EquipLeftHandPropIndex = propCategory >= 0 ? p % 2 + 1 : 0;
            pose.LeftHandProp_LocalScale = pose.RightHandProp_LocalScale = Vector3.one;
            group.GetComponent<poserBodyPresetGorupController>().myChildrenPose.Add(pose.gameObject);
        }
        return group;
    }
}
