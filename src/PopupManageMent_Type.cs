/// <summary>
/// The popup ids that OnPopupMessageYes switches on.
/// </summary>
public static class PopupManageMent_Type
{
    public const int p2_DeleteSelectedCharacter = 2;
    public const int p9_DeleteSelectedGlobalProp = 9;
    public const int p10_DeleteSelectedHorse = 10;
    public const int p11_DeleteSelectedDragon = 11;
    public const int p12_DeleteSelectedVehicle = 12;
}
