using System.Collections.Generic;
using UnityEngine;

namespace WelreNia {
  /// <summary>
  /// Per-scene timer that starts hints after initialTimeLimit of idle time, then again every
  /// postPoneTimeLimit after each run ends. Time comes from the named TimeSlot.
  /// </summary>
  public class HintSceneCoordinator : TBBase {

    public HintModel hintModel;

    public List<Hint> allHintAnims = new List<Hint>();

    public float initialTimeLimit = 1f;
    public float postPoneTimeLimit = 1f;

    public string timeSlot = string.Empty;

    private TimeSlot slot;

    private float initialTime;
    private float postPoneTime;

    private bool animationRunning;
    private bool initDone;
    private bool running;

    protected override void Init() {
      base.Init();

      foreach (Hint hint in allHintAnims) {
        // Removing before adding keeps the handler from being registered twice when Init runs
        // again.
        hint.hintAnimation.onFinished -= AnimationFinished;
        hint.hintAnimation.onFinished += AnimationFinished;
      }
    }

    /**
     * Set the coordinator back to its initial state
     */
    private void Reset() {
      initDone = false;
      animationRunning = false;

      initialTime = 0f;
      postPoneTime = 0f;

      StopAllAnimations();
    }

    /// <summary>
    /// Must be called before Update does anything. The time slot is resolved only once, and the
    /// whole state is reset, so the initial wait applies again.
    /// </summary>
    public void SceneStarted() {
      if (slot == null) {
        slot = Singleton<TimeSettings>.Instance.GetTimeSlot(timeSlot);
      }

      hintModel.OnHintsActiveChanged -= HintActiveChanged;
      hintModel.OnHintsActiveChanged += HintActiveChanged;

      running = true;
      Reset();
    }

    // If cymevex is switched to some other scene, we need to stop all animation so that the have to resum on some other hint
    private void StopAllAnimations() {
      foreach (Hint hint in allHintAnims) {
        hint.hintAnimation.Stop(true, true);
        hint.hintAnimation.Rewind();
      }

      animationRunning = false;
    }

    /**
     * Called after an animation was finished. THis signals the coordinator to postpone itself
     */
    public void AnimationFinished() {
      // Only the first finish of a run restarts the postpone timer; later finishes from other
      // hints are ignored.
      if (animationRunning) {
        postPoneTime = 0;
        animationRunning = false;
      }
    }

    /**
     * Starts all hints
     */
    private void TriggerHints() {
      bool atLeastOneHintRuns = false;
      // Hints with no condition always play; the rest play only while their condition is granted.
      for (int hintIndex = 0; hintIndex < allHintAnims.Count; hintIndex++) {

        if (allHintAnims[hintIndex].condition == null || allHintAnims[hintIndex].condition.isGranted()) {
          atLeastOneHintRuns = true;
          allHintAnims[hintIndex].hintAnimation.Play();
        }
      }

      animationRunning = true;

      // If nothing played, no finish event would arrive, so the postpone cycle is restarted
      // directly.
      if (!atLeastOneHintRuns) {
        AnimationFinished();
      }
    }

    /**
    * Postpone hint start
    */
    private void PostPone() {
      postPoneTime = 0;
      StopAllAnimations();
    }

    /**
     * Called after the hint model changes suspend to non-suspend 
     */
    private void HintActiveChanged(bool active) {
      if (!active) {
        // Pause animation
        PostPone();
      }
    }

    void Update() {

      if (!running) {
        return;
      }

      // hint may be suspended during runtime. For being sure, that the
      // input of the user is not just the suspend tap, call PostPone also
      if (Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)) {
        PostPone();
      }

      // trigger hint
      if (Input.GetKeyDown(KeyCode.Space) || (Input.touchCount == 5 && Input.GetTouch(4).phase == TouchPhase.Began)) {
        allHintAnims.ForEach(delegate(Hint hint) {
          hint.hintAnimation.Play();
        });

        animationRunning = true;
      }

      // trigger hints [glossary xml]
      if (Input.GetKeyDown(KeyCode.P) || (Input.touchCount == 6 && Input.GetTouch(5).phase == TouchPhase.Began)) {
        TriggerHints();
      }

      // Timers only advance while no animation runs and hints are active. initDone switches from
      // the initial wait to the shorter postpone wait.
      if (!animationRunning && hintModel && hintModel.IsHintsActive()) {
        if (!initDone) {
          if (initialTime < initialTimeLimit) {
            initialTime += slot.deltaTime;
          } else {
            initDone = true;
            TriggerHints();
          }
        } else if (postPoneTime < postPoneTimeLimit) {
          postPoneTime += slot.deltaTime;
        } else {
          TriggerHints();
        }
      }
      
    }
  }

}
