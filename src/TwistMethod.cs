/// <exclude />
public enum TwistMethod
{
    /// <summary>
    /// Standard is the enum's default value, 0, as its first member.
    /// </summary>
    Standard,
    Pivot
}
