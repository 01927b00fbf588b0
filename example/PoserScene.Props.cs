// The props' part of the example scene: the hand-pose presets (ModelHandsPosePreset), the lists of the
// hand-pose and hand-prop popup, the object popup, the head-prop popup and the shoe popup (their items are
// the prefabs in src/Resources/Props), the icon atlases, the prop colours and the hair-accessory places.
//
// Typed lines (a slot's OnClickThis calls the popup's SelectItem with the slot's index):
//   objects: `click poserMainManager OnClickOpenObjectMode`, `click PoserMainPropPopupManager OnClickTap 1` (tab),
//     `click PoserMainPropPopupManager SelectItem 1` (prop 01: on the ground, selected, popup closed);
//   hand (tap a hand joint first): `click poserMainManager OnClickOpenHandPosePopup`, `click
//     PoserHandPoseAndPropPopupManager SelectItem 3` (pose 3), `... OnClickTap 1` then `... SelectItem 1` (prop 01,
//     0 empties the hand), `... onClickEditFinger`, `slider UISlider@sliderX_1 0.9 10`, `click PoserFingerEditManager
//     ClosePopup`, `click PoserHandPoseAndPropPopupManager onClickClose` (the undo step);
//   head: `click poserMainManager OnClickHeadProps`, `click poserHeadPropPopupManager OnClickTap 1` (0 hair, 1 glasses,
//     2 hair accessory), `... SelectItem 2`, `... onClickClose`;
//   shoes: `click poserMainManager OnClickShoe`, `click poserShoePropPopupManager SelectItem 1`, `... onClickClose`.
using System.Collections.Generic;
using UnityEngine;

public partial class PoserScene
{
    // hand-pose presets made for each body type: 0-3 free, 4-9 locked, 10-11 pro only
    const int HandPoseCount = 12;
    static readonly string[] fingerNames = { "HandIndex", "HandMiddle", "HandPinky", "HandRing", "HandThumb" };

    partial void ConfigureProps()
    {
        poserMainManager m = Manager;
        if (m.myAtlasPack.Length == 0)
            m.myAtlasPack = new[] { Add<UIAtlas>(Child("MainIconPack", ManagerObject)), Add<UIAtlas>(Child("HairIconPack", ManagerObject)) };
        if (m.propMaterials.Length == 0)
            m.propMaterials = new[] { Resources.Load<Material>("Materials/Prop_00"), Resources.Load<Material>("Materials/Prop_01"), Resources.Load<Material>("Materials/Prop_02") };
        if (m.material_Selected == null)
            m.material_Selected = Resources.Load<Material>("Materials/Prop_Selected");
        if (m.DB_hairAcceTransform.Length == 0)
        {
            // where a hair accessory sits on the head, by body type
            m.DB_hairAcceTransform = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                m.DB_hairAcceTransform[i] = Child("HairAcceTransform_" + i, ManagerObject);
                m.DB_hairAcceTransform[i].transform.localPosition = new Vector3(0f, 0.12f, -0.05f);
            }
        }

        // one HandPresetManager a body type (GetHandPosePreset's groups 0-7), its presets as children
        GameObject hands = Child("ModelHandsPosePreset", ManagerObject);
        m.ModelHandsPosePreset = new HandPresetManager[8];
        for (int type = 0; type < 8; type++)
        {
            GameObject group = Child("HandPresetManager_" + type, hands);
            List<Vector3> rest = FingerRestPositions(type);
            for (int p = 0; p < HandPoseCount; p++)
            {
                var pose = Add<poserFingerPresetController>(Child("HandPose_" + p.ToString("00"), group));
                for (int j = 0; j < 15; j++)
                {
                    // pose 0 open, then the fingers bend further with each pose; the thumb bends about z
                    float bend = p * 7f + (j % 3) * p * 2f;
                    pose.myLeftFingerJoints_Pos.Add(j < rest.Count ? rest[j] : Vector3.zero);
                    pose.myLeftFingerJoints_Rot.Add(j >= 12 ? new Vector3(0f, 0f, bend) : new Vector3(bend, 0f, 0f));
                }
            }
            m.ModelHandsPosePreset[type] = Add<HandPresetManager>(group);
        }

        PoserHandPoseAndPropPopupManager hand = m.handPoseAndPropPopupManager;
        hand.tabNames = new[] { "Hand poses", "Hand props", "Modern hand props", "Fantasy hand props" };
        hand.propCategory = new[] { 0, 2, 1 };
        hand.propIconNames = new[] { "Img_PoserUI_Icon_Prop_Hand_", "Img_PoserUI_Icon_Prop_Hand_Modern_", "Img_PoserUI_Icon_Prop_Hand_Fantasy_" };
        hand.propCount = new[] { 2, 2, 2 };

        // the finger editor's tabs: thumb, index, middle, ring, pinky
        PoserFingerEditManager fingers = m.FingerEditManager;
        if (fingers.tab_fingers.Length == 0)
        {
            fingers.tab_fingers = new PoserTapElementController[5];
            for (int i = 0; i < 5; i++)
                fingers.tab_fingers[i] = Add<PoserTapElementController>(Child("TabFinger_" + i, fingers.gameObject));
        }

        PoserMainPropPopupManager objects = m.myMainPropPopup;
        objects.categoryIndex = new[] { 0, 1, 2, 3, 5, 4 };
        objects.categoryNames = new[] { "Figures", "Things", "Education", "Hand-held", "Modern", "Fantasy" };
        objects.categoryIconNames = new[] { "Img_PoserUI_Icon_Prop_Figure_", "Img_PoserUI_Icon_Prop_Normal_",
            "Img_PoserUI_Icon_Prop_Education_", "Img_PoserUI_Icon_Prop_GlobalHand_", "Img_PoserUI_Icon_Prop_Modern_",
            "Img_PoserUI_Icon_Prop_Fantasy_" };
        objects.categoryPropCount = new[] { 2, 2, 2, 2, 2, 2 };
        objects.freePropCount = 1;

        poserHeadPropPopupManager head = m.headPropPopupManager;
        head.tabNames = new[] { "Hair", "Glasses", "Hair accessories" };
        head.tabIconNames = new[] { "Img_PoserUI_Icon_Hair_", "Img_PoserUI_Icon_Glasses_", "Img_PoserUI_Icon_HairAcce_" };
        head.tabItemCount = new[] { 2, 2, 2 };
    }

    // The left fingers' rest positions in the figure's own order (the depth-first order in which
    // poserModelController collects them, the fourth segments left out), from the first figure prefab of
    // that body type; the first figure's when that type has none.
    List<Vector3> FingerRestPositions(int bodyType)
    {
        var found = new List<Vector3>();
        string[] names = Manager.prefabModelsName ?? new string[0];
        for (int pass = 0; pass < 2 && found.Count == 0; pass++)
            for (int id = 0; id < names.Length && found.Count == 0; id++)
            {
                if (pass == 0 && Manager.GetBaseModelIndex(id) != bodyType)
                    continue;
                GameObject prefab = Resources.Load<GameObject>((id < 13 ? "NudeModelEye/" : "RashGaurdModelEye/") + names[id]);
                if (prefab != null)
                    CollectFingers(prefab.transform, found);
            }
        return found;
    }

    static void CollectFingers(Transform t, List<Vector3> found)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name.Contains("Rot_") && c.name.Contains("Left") && !c.name.EndsWith("4")
                && System.Array.Exists(fingerNames, f => c.name.Contains(f)))
                found.Add(c.localPosition);
            CollectFingers(c, found);
        }
    }
}
