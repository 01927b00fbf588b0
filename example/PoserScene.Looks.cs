// The looks' part of the example scene: the colour popups (tabs, colour tables; their buttons are
// src/Resources/PrefabUI_ColorPickButton), the animals' and vehicles' colour tables, the school-girl costume
// colours (myMaterialPack), the costume figure with a cloth skirt (id 13, RashGaurdModelEye/Female_SchoolGirl;
// ids 2-12 reuse the two standard bodies, female where the code's base type is 1), the skirt buttons and the
// folders' root.
//
// Typed lines (a figure selected):
//   colours: `click poserMainManager OpenColorPopup_Skin`, `click PoserTapElementController@ColorTab5 OnClickThis`
//     (0 skin, 1 hair, 2/3 hand props, 4 glasses, 5/6 eyes, 7 hair accessory, 8 shoes, 9 costume), `click
//     PoserColorPickPopup ColorPick 1 2` (what colour button 2 calls; the first number is the popup type);
//     `click poserMainManager OnClickChangeMaterial` (display mode 0, 1, 2); `click poserMainManager UndoWork`;
//   eyes: `click poserMainManager SetCurrentModel_EyeDir 0 2 true` (left eye, direction 0-8, 4 ahead, with undo);
//   list: `click PoserUISelectorController OnClickVisibleModel` (also OnClickModelUnderWear, OnClickPhysicsHair,
//     OnClickSkirtPhysics, OnClickEquip1/2, OnClickAnimalEquip), `click PoserUISelectorController OnClickElement 0 1`
//     (category, id; OnDoubleClickElement also focuses), `click poserMainManager OnClickOpenModelMenu`;
//   folders: `click poserMainManager OnClickCreateFolder`, `click poserMainManager OnClickGroup_Model`;
//   skirt (figure 13): `click PoserUISelectorController OnClickSkirtPhysics`, `click UISkirtGroupManager OnClickPause`
//     / `OnClickDragMode` (then drag from the skirt's hem) / `OnClickReset`.
using UnityEngine;
using Object = UnityEngine.Object;

public partial class PoserScene
{
    const int CostumeFigure = 13;
    static readonly Color[] costumeColors =
    {
        new Color(0.15f, 0.2f, 0.45f), new Color(0.6f, 0.1f, 0.15f), new Color(0.2f, 0.4f, 0.25f), new Color(0.3f, 0.3f, 0.3f),
        new Color(0.9f, 0.9f, 0.9f), new Color(0.55f, 0.4f, 0.25f), new Color(0.95f, 0.6f, 0.7f), new Color(0.1f, 0.1f, 0.1f),
    };

    partial void ConfigureLooks()
    {
        poserMainManager m = Manager;
        var names = new string[CostumeFigure + 1];
        for (int id = 0; id < CostumeFigure; id++)
            names[id] = id < m.prefabModelsName.Length ? m.prefabModelsName[id] : figureNames[m.GetBaseModelIndex(id) == 1 ? 1 : 0];
        names[CostumeFigure] = "Female_SchoolGirl";
        m.prefabModelsName = names;

        m.tableHorseColor = new[] { new Color(0.6f, 0.45f, 0.3f), new Color(0.2f, 0.15f, 0.1f), new Color(0.95f, 0.95f, 0.9f) };
        m.tableDragonColor = new[] { new Color(0.2f, 0.5f, 0.2f), new Color(0.6f, 0.1f, 0.1f), new Color(0.1f, 0.1f, 0.1f), new Color(0.8f, 0.7f, 0.2f) };
        m.tableVehicleColor = costumeColors;

        // costume colours by MaterialPackIndex (only the school girl's): set here, not from a pack
        var schoolGirl = Add<MaterialLoader>(Child("MaterialSchoolGirl", ManagerObject));
        schoolGirl.materialData = new Material[costumeColors.Length];
        for (int i = 0; i < costumeColors.Length; i++)
        {
            var material = new Material(m.bodyMaterials[0]) { name = "SchoolGirl_" + i };
            material.SetColor("_Color", costumeColors[i]);
            material.SetColor("_Color2", costumeColors[i] * 0.7f);
            schoolGirl.materialData[i] = material;
        }
        m.myMaterialPack = new[] { schoolGirl };

        var eyeColors = new Color[15];
        for (int i = 0; i < eyeColors.Length; i++)
            eyeColors[i] = m.GetEyeMaterial(i).color;
        foreach (PoserColorPickPopup popup in new[] { m.myColorPopup_skin, m.myColorPopup_CompleteModel, m.myColorPopup_Animal, m.myColorPopup_prop })
        {
            popup.eyeColors = eyeColors;
            popup.shoeColors = new[] { Color.white, new Color(0.1f, 0.1f, 0.1f) };
            popup.costumeColors = costumeColors;
            // the figure popups' tabs (the colour popup sets their texts)
            for (int i = 0; i < 10 && (popup == m.myColorPopup_skin || popup == m.myColorPopup_CompleteModel); i++)
            {
                var tab = Add<PoserTapElementController>(Child("ColorTab" + i, popup.gameObject));
                tab.label = Add<UILabel>(Child("Label", tab.gameObject));
                tab.selectedSprite = Child("Selected", tab.gameObject);
                popup.tapList.Add(tab);
            }
        }

        // the skirt buttons show while the selected figure's skirt physics is on
        UISkirtGroupManager skirt = m.uiSkirtGroup;
        skirt.myButtons = new[] { skirt.togglePause.gameObject, skirt.toggleDragMode.gameObject, Child("ButtonReset", skirt.gameObject) };
        foreach (GameObject button in skirt.myButtons)
            button.SetActive(false);

        // folders hold figures in the world, not under the UI
        Object.DestroyImmediate(m.folderManager);
        m.folderManager = Root("Folders");
    }
}
