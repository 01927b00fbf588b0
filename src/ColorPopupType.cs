/// <summary>
/// The types PoserColorPickPopup.OpenPopup branches on.
/// </summary>
public enum ColorPopupType
{
    Color_Skin = 1,
    Color_GlobalProp = 2,
    Color_Horse = 3,
    Color_Dragon = 4,
    Color_Vehicle = 5,
    Color_CompleteModelBody = 6,
}
