/// <summary>
/// Gesture phase for continuous gestures.
/// </summary>
public enum ContinuousGesturePhase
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
    /// Gesture has updated its parameters.
    /// </summary>
    Updated,

    /// <summary>
    /// Gesture has finished.
    /// </summary>
    Ended
}
