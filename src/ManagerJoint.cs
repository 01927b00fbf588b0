/// <summary>
/// Index constants for the two joints: left is 0, right is 1.
/// </summary>
public static class ManagerJoint
{
    public const int LEFT_JOINT = 0;
    public const int RIGHT_JOINT = 1;
}
