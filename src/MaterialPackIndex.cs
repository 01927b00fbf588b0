// position in poserMainManager.myMaterialPack
public enum MaterialPackIndex
{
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
    eMaterialFemaleTiny_Skirt,
}
