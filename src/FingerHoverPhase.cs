/// <summary>
/// Phase a finger hover gesture is in.
/// </summary>
public enum FingerHoverPhase
{
    /// <summary>
    /// Gesture hasn't started or transitioned to another phase yet.
    /// </summary>
    None,

    /// <summary>
    /// Gesture has started.
    /// </summary>
    Enter,

    /// <summary>
    /// Gesture has ended.
    /// </summary>
    Exit
}
