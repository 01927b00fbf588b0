// The example's main scene, made in code (Unity would load it from the scene file, which is not here).
// Build(): the main camera with the orbit script and the fish-eye filter, the lights, the UI root with its
// camera, and the object holding poserMainManager (made inactive). Every unset object field of the project's
// scripts is then filled generically (Fill), the values start-up and the menus need are set by hand (SetUp),
// the other parts' Configure* methods and the Configurators run, and last the roots are activated, so Awake
// and OnEnable run through the real classes; Start comes with the first frame.
//
// Extension point: a part adds a file PoserScene.<Part>.cs with `partial void Configure<Part>() { ... }`,
// declared and called below (one line each): it runs after the fill and SetUp, before activation; use
// Manager, Fill, Child, Add, Panel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DigitalRubyShared;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class PoserScene
{
    const int MaxDepth = 4;
    static readonly Assembly project = typeof(poserMainManager).Assembly;

    // Made at run time or loaded from prefabs, never put in the scene by the fill.
    static readonly HashSet<Type> notMade = new HashSet<Type>
    {
        typeof(poserModelController), typeof(poserPropController), typeof(poserHorseController),
        typeof(PoserDragonController), typeof(PoserVehicleController), typeof(PoserHighlightController),
        typeof(poserModelEyeController), typeof(poserModelHeadController), typeof(PoserModelHandController),
        typeof(PoserModelForeArmController), typeof(poserHairAcceController), typeof(poserHeadAcceController),
        typeof(ShoeController), typeof(SkirtGenerator), typeof(PoserObiController), typeof(PoserFolderController),
        typeof(Camera), typeof(UICamera), typeof(UIRoot), typeof(Light), typeof(MonoBehaviour), typeof(Behaviour),
        typeof(Component),
    };

    public GameObject MainCamera, CameraTarget, LightDirection, LightBack, UIRootObject, UICameraObject, ManagerObject;
    public poserMainManager Manager;

    // Run after the Configure* parts, before activation (tests add theirs here).
    public readonly List<Action<PoserScene>> Configurators = new List<Action<PoserScene>>();

    readonly List<GameObject> roots = new List<GameObject>();
    readonly Dictionary<Component, Component> madeBy = new Dictionary<Component, Component>();

    partial void ConfigureFigures();
    partial void ConfigureProps();
    partial void ConfigureMenus();
    partial void ConfigureCommerce();
    partial void ConfigureAnimation();
    partial void ConfigureDlc();
    partial void ConfigureEditing();
    partial void ConfigurePresets();
    partial void ConfigureProjects();
    partial void ConfigureLooks();
    partial void ConfigureDragonEditors();
    partial void ConfigureShell();
    partial void ConfigureCostumes();

    public PoserScene Build()
    {
        MainCamera = Root("Main Camera");
        MainCamera.tag = "MainCamera";
        MainCamera.transform.position = new Vector3(0f, 1f, -10f);
        Add<Camera>(MainCamera).fieldOfView = 30f;
        CameraTarget = Root("Camera Target");
        CameraTarget.transform.position = new Vector3(0f, 1f, 0f);
        var orbit = Add<FingersOrbitScript>(MainCamera);
        orbit.Orbiter = MainCamera.transform;
        orbit.OrbitTarget = CameraTarget.transform;
        var fishEye = Add<CameraFilterPack_Distortion_FishEye>(MainCamera);

        LightDirection = Root("Directional Light");
        LightDirection.transform.localEulerAngles = new Vector3(50f, -30f, 0f);
        Add<Light>(LightDirection);
        LightBack = Root("Back Light");
        LightBack.transform.localEulerAngles = new Vector3(-30f, 150f, 0f);
        Add<Light>(LightBack).intensity = 0.5f;

        UIRootObject = Root("UI Root");
        Add<UIRoot>(UIRootObject);
        var checker = Add<PoserRotationChecker>(UIRootObject);
        UICameraObject = Child("Camera", UIRootObject);
        Add<Camera>(UICameraObject);
        Add<UICamera>(UICameraObject);

        ManagerObject = Child("poserMainManager", UIRootObject);
        ManagerObject.SetActive(false);
        Manager = Add<poserMainManager>(ManagerObject);
        Add<PoserAds>(ManagerObject);
        Add<AssetBundleManager>(ManagerObject);
        Manager.gestureCameraConroller = orbit;
        Manager.FishEyeController = fishEye;
        Manager.lightDirection = LightDirection;
        Manager.lightBack = LightBack;
        Manager.rotaionChecker = checker;
        Manager.myFonts = new[] { new Font { name = "Font_Default" }, new Font { name = "Font_Japanese" }, new Font { name = "Font_KoreanEnglish" } };

        Fill(Manager);
        Fill(checker);
        SetUp();
        ConfigureFigures();
        ConfigureProps();
        ConfigureMenus();
        ConfigureCommerce();
        ConfigureAnimation();
        ConfigureDlc();
        ConfigureEditing();
        ConfigurePresets();
        ConfigureProjects();
        ConfigureLooks();
        ConfigureDragonEditors();
        ConfigureShell();
        ConfigureCostumes();
        foreach (Action<PoserScene> configure in Configurators)
            configure(this);

        foreach (GameObject root in roots)
            root.SetActive(true);
        ManagerObject.SetActive(true);
        return this;
    }

    // What start-up and the menus need beyond the fill: the start page shows, the popups wait closed.
    void SetUp()
    {
        poserMainManager m = Manager;
        Panel(m.groupLayer1, 0);
        Panel(m.groupLayer2, 0).SetActive(false);
        Panel(m.groupLayer3, 0).SetActive(false);
        m.popupsBG.SetActive(false);
        m.popupsBG2.SetActive(false);
        m.GroupLogo.SetActive(false);
        Panel(m.progressObject, 60).SetActive(false);
        PoserObjectSelecterSubPopupManager sub = m.modelSubMenuManager;
        foreach (GameObject menu in new[] { sub.menuForModel, sub.menuForProp, sub.menuForAnimal, sub.menuForVehicle, sub.menuForCompleteModel })
            Panel(menu, 5).SetActive(false);
        Component[] popups =
        {
            m.modelPosePopupManager, m.myMainPropPopup, m.myPopupUI_ModelSelector, m.handPoseAndPropPopupManager,
            m.headPropPopupManager, m.mySaveLoadPopup, m.StartPoseManager, m.myShop, m.myColorPopup_skin,
            m.myColorPopup_prop, m.myColorPopup_Animal, m.myColorPopup_CompleteModel, m.mainPopupManager,
            m.shoePropPopupManager, m.FingerEditManager, m.selectAccountPopup, m.myAnimPopup, m.myInGameNoticePopup,
            m.popupManager, m.privacyPolicyPopup, m.wingEditManager, m.dragonFootEditManager,
        };
        foreach (Component popup in popups)
            Panel(popup.gameObject, popup == m.popupManager ? 40 : 10).SetActive(false);
        Panel(m.privacyPolicyPopup.gameObject, 50);
        m.privacyPolicyPopup.title.text = "Privacy Policy";
        m.privacyPolicyPopup.agree.text = "I agree";
        m.privacyPolicyPopup.toggleSprite.SetActive(false);

        Panel(m.selectAccountPopup.gameObject, 35);

        Panel(m.startMenu.gameObject, 30);
        Add<UILabel>(Child("Title", m.startMenu.gameObject)).text = "Poser";
        Add<UILabel>(Child("ButtonStart", m.startMenu.gameObject)).text = "Start";

        poserToastMessageController toast = m.toastMessageController;
        Panel(toast.messagePanel, 45).SetActive(false);
        toast.labelTitle.transform.parent = toast.messagePanel.transform;
        toast.labelMessage.transform.parent = toast.messagePanel.transform;
    }

    // ---- the generic fill ----

    // Gives every null serialized field of the component (and, breadth first, of the project's components
    // it makes) a value: an object field a new child carrying the field's type, or the one instance the
    // scene has of a manager-like type; a string, array, list or [Serializable] field its empty value, as
    // the engine's deserializer does.
    public void Fill(Component start)
    {
        var queue = new Queue<KeyValuePair<Component, int>>();
        queue.Enqueue(new KeyValuePair<Component, int>(start, 0));
        while (queue.Count > 0)
        {
            Component c = queue.Peek().Key;
            int depth = queue.Dequeue().Value;
            foreach (FieldInfo f in SceneFields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v is Object o ? o != null : v != null)
                    continue;
                if (!typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(c, EmptyValue(f.FieldType, 0));
                    continue;
                }
                if (depth >= MaxDepth || runTimeFields.Contains(f.Name))
                    continue;
                Object made = Make(c, f);
                f.SetValue(c, made);
                if (made is Component mc && madeBy.ContainsKey(mc) && mc.GetType().Assembly == project)
                    queue.Enqueue(new KeyValuePair<Component, int>(mc, depth + 1));
            }
        }
    }

    // Object fields the code points at the selection while it runs: they start empty.
    static readonly HashSet<string> runTimeFields = new HashSet<string>
        { "curTarget", "curJoint", "curSubJoint", "curMirrorJoint", "curMirrorSubJoint", "curSelectedJoint", "myParent" };

    Object Make(Component owner, FieldInfo f)
    {
        Type t = f.FieldType;
        if (t == typeof(GameObject))
            return Child(f.Name, owner.gameObject);
        if (t == typeof(Transform))
            return Child(f.Name, owner.gameObject).transform;
        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
            return null;
        // NGUI's widgets: one for each field
        bool widget = t.Assembly != project && t.Namespace == null && !notMade.Contains(t);
        if (!widget)
        {
            List<Component> found = All(t);
            bool singleton = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(s => s.FieldType == t);
            if (found.Count > 0 && singleton)
                return found[0];
            if (found.Count == 1 && (!madeBy.TryGetValue(found[0], out Component by) || by != owner))
                return found[0];
            if (notMade.Contains(t) || (t.Assembly != project && t.Namespace != "UnityEngine"))
                return null;
        }
        Component made = Add(Child(f.Name, owner.gameObject), t);
        madeBy[made] = owner;
        return made;
    }

    static IEnumerable<FieldInfo> SceneFields(Type type)
    {
        for (Type t = type; t != null && t.Assembly == project; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField")))
                    yield return f;
    }

    static object EmptyValue(Type t, int depth)
    {
        if (t == typeof(string))
            return "";
        if (t.IsArray)
            return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(t);
        if (depth > 6 || t.IsValueType || t.IsAbstract || !t.IsDefined(typeof(SerializableAttribute), false)
            || typeof(IEnumerable).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
            return null;
        object n = Activator.CreateInstance(t);
        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.GetValue(n) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && !f.IsInitOnly)
                f.SetValue(n, EmptyValue(f.FieldType, depth + 1));
        return n;
    }

    // ---- helpers for the parts ----

    public static List<Component> All(Type t)
    {
        var list = new List<Component>();
        foreach (GameObject root in EngineHost.AllGameObjects)
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                if (t.IsInstanceOfType(c))
                    list.Add(c);
        return list;
    }

    // A top-level object, inactive until Build ends.
    public GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    public static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.layer = parent.layer;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => (T)Add(go, typeof(T));

    public static Component Add(GameObject go, Type t) => go.GetComponent(t) ?? go.AddComponent(t);

    // A UI panel: what `show` lists as an open popup or screen layer while it is active.
    public static GameObject Panel(GameObject go, int depth)
    {
        Add<UIPanel>(go).depth = depth;
        return go;
    }
}
