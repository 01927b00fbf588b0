/// <summary>
/// The position in poserMainManager.myMaterialPack.
/// </summary>
public enum MaterialPackIndex
{
    /// <summary>
    /// Values run from 0 here to 14 in declaration order, so inserting or reordering a member
    /// shifts every later position.
    /// </summary>
    eMaterialSchoolGirl,
    eMaterialArmorArmor,
    eMaterialArmorInner,
    eMaterialArmorWeapon,
    eMaterialSchoolBoy,
    eMaterialMaleSuperHeroSurvival,
    eMaterialFemaleSuperHeroCasual,
    eMaterialFemaleTinyA,
    eMaterialFemaleTinyB,
    eMaterialMaleTiny,
    eMaterialMaleTiny_Pants,
    eMaterialSchoolBoySuit,
    eMaterialMaleSuperHeroSurvivalJacket,
    eMaterialFemaleSuperHeroCasualJacket,
    /// <summary>
    /// Position 14, so the pack needs fifteen entries to reach it.
    /// </summary>
    eMaterialFemaleTiny_Skirt,
}
