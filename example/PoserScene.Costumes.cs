// The costume figures' part of the example scene: the model list grows to ids 14-31 (14-17 the standard local
// figures; the pack figures by the prefab name GetBundleFullPath finds in their pack: 18-22 and 27-29
// prefab_costume_01 in costumemodels1, 23-26 prefab_collab_01 in collaboration1, 30-31 prefab_armor_01 in
// armorpack1), and myMaterialPack gets a MaterialLoader for every MaterialPackIndex: the sets the pack figures
// use load by name from their packs, the rest stay empty (the school girl's stays the looks' part's).
//
// Typed lines: `click poserMainManager OnClickMainMenuButton 0`, `click PoserTapElementController@Item18
// OnClickThis`; while the pack is missing the download popup opens: `click poserPopupController OnClickYes`,
// `frames 120` until it closes; then the same item again and `click StartPoseElementController@StartPose1 OnClickThis`.
using UnityEngine;

public partial class PoserScene
{
    partial void ConfigureCostumes()
    {
        poserMainManager m = Manager;
        var names = new string[32];
        for (int id = 0; id < names.Length; id++)
        {
            DLCAssetIndex pack;
            if (id < m.prefabModelsName.Length)
                names[id] = m.prefabModelsName[id];
            else if (!m.isDLCModel(id, out pack))
                names[id] = figureNames[m.GetBaseModelIndex(id) == 1 ? 1 : 0];
            else
                names[id] = pack == DLCAssetIndex.eCostumeModels1 ? "prefab_costume_01" : pack == DLCAssetIndex.eCollaboration1 ? "prefab_collab_01" : "prefab_armor_01";
        }
        m.prefabModelsName = names;

        var sets = new MaterialLoader[System.Enum.GetValues(typeof(MaterialPackIndex)).Length];
        for (int i = 0; i < sets.Length; i++)
            sets[i] = i < m.myMaterialPack.Length ? m.myMaterialPack[i] : Add<MaterialLoader>(Child("Material" + (MaterialPackIndex)i, ManagerObject));
        Names(sets[(int)MaterialPackIndex.eMaterialFemaleSuperHeroCasual], DLCAssetIndex.eCostumeModels1, "femalesuperherocasual_", 8);
        Names(sets[(int)MaterialPackIndex.eMaterialFemaleSuperHeroCasualJacket], DLCAssetIndex.eCostumeModels1, "femalesuperherocasualjacket_", 8);
        Names(sets[(int)MaterialPackIndex.eMaterialArmorArmor], DLCAssetIndex.eArmorPack1, "armor_armor_", 4);
        Names(sets[(int)MaterialPackIndex.eMaterialArmorInner], DLCAssetIndex.eArmorPack1, "armor_inner_", 4);
        Names(sets[(int)MaterialPackIndex.eMaterialArmorWeapon], DLCAssetIndex.eArmorPack1, "armor_weapon_", 4);
        m.myMaterialPack = sets;
    }

    // the pack's materials <stem>00.. as the costume colour popup offers them
    static void Names(MaterialLoader set, DLCAssetIndex pack, string stem, int count)
    {
        set.packName = pack;
        set.materialNames = new string[count];
        for (int i = 0; i < count; i++)
            set.materialNames[i] = stem + i.ToString("00");
    }
}
