/// <summary>
/// Declares no members, so every value, the default zero included, is unnamed.
/// </summary>
public enum GroupItemType
{
}
