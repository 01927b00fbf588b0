/// <summary>
/// The kinds of prop placement: none, either hand, or global.
/// </summary>
public enum PoserPropsType
{
    none,
    leftHand,
    rightHand,
    global,
}
