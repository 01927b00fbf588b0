/// <summary>
/// Holds one popup state constant, eResetModel, equal to 1.
/// </summary>
public static class PopupState
{
    public const int eResetModel = 1;
}
