/// <summary>
/// Only Nude is named, at 1, so the default zero matches no member.
/// </summary>
public enum DressCategory
{
    Nude = 1,
}
