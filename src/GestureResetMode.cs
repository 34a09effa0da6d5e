/// <summary>
/// Resetting a gesture.
/// </summary>
public enum GestureResetMode
{
    /// <summary>
    /// Gesture is reset immediately.
    /// </summary>
    Default,

    /// <summary>
    /// Gesture is reset next frame. Only this time all touches are ignored.
    /// </summary>
    NextFrame,

    /// <summary>
    /// Gesture is reset ignoring touches and moving its internal state to Ready at the end of the current sequence.
    /// </summary>
    EndOfTouchSequence
}
