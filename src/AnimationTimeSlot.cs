/*
 * Keeps an animation clock that is driven from outside. Instead of counting time itself, it takes
 * an absolute time through UpdateTime and derives the unscaled delta, the scaled delta and the
 * accumulated scaled time from it.
 */
namespace WelreNia
{
    /// <summary>
    /// fixes values for scripted animating
    /// </summary>
    public class AnimationTimeSlot : TimeSlot
    {
        #region Public Properties

        public TBAnimationController anim;

        #endregion

        #region Public Methods

        public AnimationTimeSlot() { }

        public override void Reset()
        {
            base.Reset();
            _unscaledTime = 0f;
            _unscaledDeltaTime = 0f;
            _time = 0f;
            _deltaTime = 0f;
        }

        public void UpdateTime(float currentTime)
        {
            // With a last time of 1.0, a currentTime of 1.5 and a time scale of 2, the unscaled
            // delta is 0.5, the scaled delta is 1.0, and _time grows by 1.0.
            _unscaledDeltaTime = currentTime - _unscaledTime;
            _unscaledTime = currentTime;
            _deltaTime = _unscaledDeltaTime * _timeScale;
            _time += _deltaTime;
        }

        protected override void CountTime() { }

        #endregion Public Methods
    }
}
