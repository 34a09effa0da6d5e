/// <summary>
/// Phase a finger motion gesture is in.
/// </summary>
public enum FingerMotionPhase
{
    /// <summary>
    /// Gesture hasn't started or transitioned to another phase yet.
    /// </summary>
    None,

    /// <summary>
    /// Gesture has started.
    /// </summary>
    Started,

    /// <summary>
    /// Gesture was updated.
    /// </summary>
    Updated,

    /// <summary>
    /// Gesture has ended.
    /// </summary>
    Ended
}
