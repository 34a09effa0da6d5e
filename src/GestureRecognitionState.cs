/// <summary>
/// Recognition state of a gesture.
/// </summary>
public enum GestureRecognitionState
{
    /// <summary>
    /// Gesture has just been created.
    /// </summary>
    Ready,

    /// <summary>
    /// Gesture has started (began to receive touches).
    /// </summary>
    Started,

    /// <summary>
    /// Gesture is recognizing (did not recognize yet, waiting for touches).
    /// </summary>
    InProgress,

    /// <summary>
    /// Gesture has failed to recognize.
    /// </summary>
    Failed,

    /// <summary>
    /// Gesture has finished (either recognized, failed or reset).
    /// </summary>
    Ended,

    /// <summary>
    /// Same value as Ended, so the two cannot be told apart at runtime.
    /// </summary>
    Recognized = Ended,

    FailAndRetry,
}
