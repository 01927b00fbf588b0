// The figures' part of the example scene: the figure list (prefabs in src/Resources/RashGaurdModelEye and
// NudeModelEye), the start poses, the model selector and the start-pose popup, the joint panel with its sliders,
// the object list's icon, and the skin and eye colours and eye places the figures need.
//
// Typed lines: add a figure with `click poserMainManager OnClickMainMenuButton 0`, `click PoserTapElementController@Item0
// OnClickThis` (or `click poserLoadModelPopupController OnClickItem 0`), `click StartPoseElementController@StartPose1
// OnClickThis`; tap a joint (the first figure, focused, on the default 1080x1920 screen: head `tap 540 1165`, left
// hand `tap 446 1133` in the rest pose (StartPose0), in any pose `tap highlight_LeftHand`, empty space `tap 60 1800`);
// hold a slider with `slider UISlider@sliderRotY 0.2 30` (30 frames, then let go; sliderRotX/Y/Z, sliderMoveX/Y/Z,
// sliderScale); `click PoserJointSliderController OnClickResetJoint` or `OnClickMirrorJoint`; `click poserMainManager
// UndoWork` / `RedoWork`.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class PoserScene
{
    // model ids 0 and 1: two body types on the same skeleton
    static readonly string[] figureNames = { "Male_Standard", "Female_Standard" };
    const int BodyTypes = 8;

    // start poses: joint turns by joint index (poserModelController's order), then the hand poses
    static readonly Dictionary<int, Vector3>[] startPoses =
    {
        new Dictionary<int, Vector3> { { 14, new Vector3(0f, 0f, 70f) }, { 18, new Vector3(0f, 0f, -70f) } },
        new Dictionary<int, Vector3>
        {
            { 1, new Vector3(-30f, 0f, 0f) }, { 2, new Vector3(40f, 0f, 0f) }, { 9, new Vector3(0f, -10f, 0f) },
            { 12, new Vector3(0f, 20f, 0f) }, { 14, new Vector3(0f, 0f, -60f) }, { 18, new Vector3(0f, 0f, -70f) },
        },
    };
    const int JointCount = 21, SubJointCount = 6;

    partial void ConfigureFigures()
    {
        poserMainManager m = Manager;
        m.prefabModelsName = figureNames;
        if (m.bodyMaterials.Length == 0)
            m.bodyMaterials = new[] { Resources.Load<Material>("Materials/Skin_00"), Resources.Load<Material>("Materials/Skin_01"), Resources.Load<Material>("Materials/Skin_02") };
        if (m.eyeMaterials.Length == 0)
            m.eyeMaterials = new[] { Resources.Load<Material>("Materials/Eye_00"), Resources.Load<Material>("Materials/Eye_01") };
        StartPoses(m);
        EyePlaces(m);
        ModelSelector(m.myPopupUI_ModelSelector);
        StartPosePopup(m.StartPoseManager);
        JointPanel(m.mainJointController);
        // the object list, a panel of its own (`show` lists its name tag); the name tag, in the selection's
        // group, shows the selected figure's name from the string table
        Panel(m.myModels_UISelector.gameObject, 1);
        UILabel nameTag = m.myModels_UISelector.labelSelectModelName;
        nameTag.transform.parent = m.myModels_UISelector.curSelectInfo.transform;
        if (nameTag.GetComponent<PoserFixedString>() == null)
            Add<PoserFixedString>(nameTag.gameObject).myLabel = nameTag;
        if (m.myModels_UISelector.prefabElement.GetComponent<poserTabElementController>() == null)
        {
            Object.DestroyImmediate(m.myModels_UISelector.prefabElement);
            m.myModels_UISelector.prefabElement = Template("ObjectIcon", typeof(poserTabElementController));
        }
    }

    // StartPoseCategory[body type]: a poserBodyPresetGorupController whose children are the presets
    void StartPoses(poserMainManager m)
    {
        GameObject holder = Child("StartPoseCategory", ManagerObject);
        var groups = new GameObject[BodyTypes];
        for (int type = 0; type < 2; type++)
        {
            groups[type] = Child("StartPose_" + type, holder);
            var group = Add<poserBodyPresetGorupController>(groups[type]);
            for (int p = 0; p < startPoses.Length; p++)
            {
                var pose = Add<RenewalPoserPresetController>(Child("Pose_" + p, groups[type]));
                for (int j = 0; j < JointCount; j++)
                    pose.myJointList.Add(startPoses[p].TryGetValue(j, out Vector3 v) ? v : Vector3.zero);
                for (int j = 0; j < SubJointCount; j++)
                    pose.mySubJoints.Add(Vector3.zero);
                pose.leftHandIndex = pose.rightHandIndex = p + 1;
                pose.LeftHandProp_LocalScale = pose.RightHandProp_LocalScale = Vector3.one;
                group.myChildrenPose.Add(pose.gameObject);
            }
        }
        for (int type = 2; type < BodyTypes; type++)
            groups[type] = groups[0];
        m.StartPoseCategory = groups;
    }

    // eye directions 0-8 (4 straight ahead) of each body type, around the figure's own eye place
    void EyePlaces(poserMainManager m)
    {
        if (m.modelEyeManager.eyeTransformInfo.Length > 0)
            return;
        var rigs = new poserEyeTransformController[BodyTypes];
        for (int type = 0; type < BodyTypes; type++)
        {
            var rig = Add<poserEyeTransformController>(Child("EyeTransform_" + type, m.modelEyeManager.gameObject));
            rig.listLeftEye = EyeGrid(rig.gameObject, figureNames[type == 1 ? 1 : 0], "LeftEye");
            rig.listRightEye = EyeGrid(rig.gameObject, figureNames[type == 1 ? 1 : 0], "RightEye");
            rigs[type] = rig;
        }
        m.modelEyeManager.eyeTransformInfo = rigs;
    }

    static GameObject[] EyeGrid(GameObject parent, string figure, string eye)
    {
        Transform rest = FindDeep(Resources.Load<GameObject>("NudeModelEye/" + figure).transform, eye);
        var list = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            list[i] = Child(eye + "_" + i, parent);
            list[i].transform.localPosition = rest.localPosition + new Vector3((i % 3 - 1) * 0.004f, (1 - i / 3) * 0.004f, 0f);
            list[i].transform.localEulerAngles = new Vector3((i / 3 - 1) * 15f, (i % 3 - 1) * 15f, 0f);
        }
        return list;
    }

    static Transform FindDeep(Transform t, string name)
    {
        if (t.name == name)
            return t;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = FindDeep(t.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    void ModelSelector(poserLoadModelPopupController selector)
    {
        Object.DestroyImmediate(selector.prefabCategory);
        Object.DestroyImmediate(selector.prefabItem);
        selector.prefabCategory = Template("Category", typeof(PoserTapElementController));
        selector.prefabItem = Template("Item", typeof(PoserTapElementController));
    }

    // one button a start: 0 the figure's own pose, 1.. the presets
    void StartPosePopup(poserPopupStartPoseManager popup)
    {
        popup.myChild = new StartPoseElementController[startPoses.Length + 1];
        for (int i = 0; i < popup.myChild.Length; i++)
        {
            popup.myChild[i] = Add<StartPoseElementController>(Child("StartPose" + i, popup.gameObject));
            Add<UILabel>(Child("Label", popup.myChild[i].gameObject)).text = i == 0 ? "Standing" : "Pose " + i;
        }
    }

    // the sliders and the joint's name in one group that hides while nothing is selected
    void JointPanel(PoserJointSliderController panel)
    {
        Panel(panel.groupSliders, 5);
        panel.labelTitle.transform.parent = panel.groupSliders.transform;
        UISlider[] sliders = { panel.sliderRotX, panel.sliderRotY, panel.sliderRotZ, panel.sliderMoveX, panel.sliderMoveY, panel.sliderMoveZ, panel.sliderScale };
        foreach (UISlider slider in sliders)
        {
            slider.transform.parent = panel.groupSliders.transform;
            slider.value = 0.5f;
        }
        panel.groupSliders.SetActive(false);
        panel.AxisGuide.SetActive(false);
        panel.SubAxisGuide.SetActive(false);
        Add<PoserAxisGuideController>(panel.AxisGuide);
        Add<PoserAxisGuideController>(panel.SubAxisGuide);
    }

    GameObject templates;

    // A button template kept out of the scene (under an inactive holder; copies are active): the element, its
    // label and its selection mark.
    GameObject Template(string name, System.Type element)
    {
        if (templates == null)
        {
            templates = new GameObject("Templates");
            templates.SetActive(false);
        }
        GameObject go = Child(name, templates);
        Component c = Add(go, element);
        var label = Add<UILabel>(Child("Label", go));
        GameObject mark = Child("Selected", go);
        if (c is PoserTapElementController tab)
        {
            tab.label = label;
            tab.selectedSprite = mark;
        }
        else if (c is poserTabElementController icon)
        {
            icon.spriteIcon = Add<UISprite>(go);
            icon.focusSprite = mark;
            mark.SetActive(false);
        }
        return go;
    }
}
