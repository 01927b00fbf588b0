/// <summary>
/// The store's product ids.
/// </summary>
public static class PRODUCTS_ID
{
    /// <summary>
    /// Product_FANTASY1 and ez_fantasy both map to record index 1 in
    /// PoserBillingManager.GetProductIndex.
    /// </summary>
    public const string Product_FANTASY1 = "product_fantasy1";
    public const string ez_fantasy = "ez_fantasy";
    public const string ez_weapons = "ez_weapons";
    public const string ez_horse = "ez_horse";
    public const string ez_dragon = "ez_dragon";
    public const string ez_bicycle = "ez_bicycle";
    public const string ez_armor1 = "ez_armor1";
    /// <summary>
    /// The ez_pro ids map to 101 and 102, above 100, so their purchases go to SuccessPurchaseSet.
    /// </summary>
    public const string ez_pro_horse = "ez_pro_horse";
    public const string ez_pro_dragon = "ez_pro_dragon";
}
