/*
 * Drives a frame-based animation: while playing and not dragable, each Update advances time from a
 * TimeSlot, wraps it into repetitions (forward, reverse or ping-pong), and pushes the current
 * frame and local time to every TBBaseAnimation in animatedValues. A Delay gates the start; while
 * it waits Update does nothing, and DelayFinished later starts the frames through the private
 * Play(float). Play, Pause, Unpause, Stop and SetAnimationProgress keep isPlaying, isPaused,
 * isFinished and startedAnimation consistent, pause sibling controllers, drive the attached
 * sounds, and report each change to an optional script manager. Seeking rebuilds repetition,
 * direction and local time from one absolute time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelreNia
{
	public class TBAnimationController : TBBase {
	
		public string animationName = string.Empty;
		public bool startAnimation;

		public float  repetitions = 1f;
		public float repetitionTime = 1f;
		public float fps = 30f;
		public int totalFrames = 1;

		public Delay delay;
		public AnimationPlayDirectionMode playMode;
		public bool loop;
		public bool pingpong;

		public float delayStep = -1f;

		public bool isDragable;
		public bool startFromDefault;
		public bool usePhysic;

		[SerializeField]
		bool isPlaying = false;

		bool isPaused = false;
		bool isFinished = false;
		bool startedAnimation = false;

		/// <summary>
		/// One-based index of the repetition running inside the current run; Reset sets it back to
		/// 1 and each wrap in PlayAnimation increments it.
		/// </summary>
		int currentRepetion = 1;	
		/// <summary>
		/// currentTime is the time inside one repetition (0 to repetitionTime, counted down when
		/// playing backwards); cumulatedTime is the time since the run started, without the delay;
		/// currentWholeAnimationLoops counts completed runs when loop is set.
		/// </summary>
		float currentTime = 0;
		float cumulatedTime = 0;
		int currentWholeAnimationLoops;
		int currentFrame = 0;
		bool playBackwards = false;
		public TimeSlot timeSlot;
		
		public Vector2 anchor = new Vector2(0.5f, 0.5f);
		UIWidget widget;

		// used to stop other animations if multiple one's are attached to same object
		public TBAnimationController[] siblingAnimations;

		public List<TBBaseAnimation> animatedValues = new List<TBBaseAnimation>();
		public List<BaseTrigger> finishedTrigger = new List<BaseTrigger>();
		public List<string> tags = new List<string>();
		public List<AudioSourceController> sounds = new List<AudioSourceController>();

		public Action onFinished;
		public TigerScriptManager scriptManager;
		public AnimationTimeSlot animTimeSlot;
		TBPhysicAnimation[] physicAnimations;
		
		bool endedNaturally = false;

        /// <summary>
        /// Registers the copy in the parent scene's allAnimations, stops it without sending a
        /// Stopped event, then restarts it if startAnimation is set.
        /// </summary>
        public override void OnDuplicate()
        {
            base.OnDuplicate();

            // Add itself to the list of all animations of the scene
            TBScene scene = GetComponentInParent<TBScene>();
            if (scene)
            {
                scene.allAnimations.Add(this);
            }

            Stop(true, false);
            if (startAnimation)
            {
                this.Play();
            }

        }

        public TimeSlot GetTimeSlot()
		{
			EnsureInitialized();
			return timeSlot;
		}
		
		/// <summary>
		/// A paused controller or one still waiting on its delay counts as playing here, so callers
		/// treat those states as still active.
		/// </summary>
		public bool IsPlaying()
		{
			if (isPaused || delay.IsWaiting())
			{
				return true;
			}
			return isPlaying;
		}

		public bool EndedNaturally()
		{
			return endedNaturally;
		}

		public bool IsPaused()
		{
			return isPaused;
		}
		
		/// <summary>
		/// With loop set this always answers true; otherwise finished means neither playing nor
		/// waiting on the delay.
		/// </summary>
		public bool IsFinished()
		{
			if (loop)
			{
				return true;
			}
			else
			{
				return !isPlaying && !delay.IsWaiting();
			}
		}

		public bool IsDynamicPhysicActive()
		{
			// The child physic animations are looked up once and cached, so children added after
			// the first call are not seen.
			if (physicAnimations == null)
			{
				physicAnimations = GetComponentsInChildren<TBPhysicAnimation>();
			}
			
			foreach(TBPhysicAnimation physicAnim in physicAnimations)
			{
				if (physicAnim.isDynamicActive)
				{
					return true;
				}
			}
			
			return false;
		}

	  	/// <summary>
	  	/// One-based, while currentFrame itself is zero-based.
	  	/// </summary>
	  	public int CurrentFrame()
		{
			return currentFrame + 1;
		}
		public int CurrentTotalFrame()
		{
			// Adds the delay in frames and all earlier repetitions; e.g. currentFrame 4, delay
			// 0.5s at 30 fps (15 frames), totalFrames 31, currentRepetion 2 gives 4 + 16 + 31 =
			// 51.
			return currentFrame + (TBAnimationHelper.ConvertTimeToFrame(delay.GetCurrentTime(), fps) + 1) + totalFrames * (currentRepetion - 1);
		}

		public float CurrentTime()
		{		
			return currentTime;
		}
		public float CurrentTotalTime()
		{
			// Time since the delay began: elapsed run time, plus the delay so far, plus one
			// TotalTime per completed looping run.
			return cumulatedTime + delay.GetCurrentTime() + TotalTime() * currentWholeAnimationLoops;
		}
		public float CurrentLoop()
		{
			if (loop)
			{
				// Counts progress in repetitions; when looping, every completed run adds the whole
				// repetitions count.
				return cumulatedTime / repetitionTime + currentWholeAnimationLoops * repetitions;
			}
			else
			{
				return cumulatedTime / repetitionTime;
			}
		}
		
		public float CurrentLoopUnit()
		{		
			return currentTime / repetitionTime;
		}

		public float CurrentTotalUnit()
		{
			if (loop)
			{
				// when in loop readd the delay time to the repetition time, so the progress time will be "more linear"
				// because it won't run full 100% in one time, but after delay + full animation time once.
				// not exactly correct here, but the displayed progress will be more correct this way
				return Mathf.Min(CurrentTotalTime() / (repetitionTime + delay.delayTime), 1);
			}
			else
			{
				// Progress over delay plus one full run, about 0 to 1 for a non-looping animation.
				return CurrentTotalTime() / (TotalTime() + delay.delayTime);
			}
		}

		protected override void Init ()
		{
			base.Init();

			// Falls back to the shared "BookTime" slot when none is assigned.
			if (timeSlot == null)
			{
				timeSlot = TimeSettings.Instance.GetTimeSlot("BookTime");				
			}
		}

		/// <summary>
		/// Entry point for starting from the beginning. With a delay it only stops sounds, starts
		/// the delay and sends Started; the frames begin when the delay calls DelayFinished.
		/// Without a delay it plays at once from time 0.
		/// </summary>
		public void Play() 
		{
			endedNaturally = false;

			StopOtherAnimationsOnSameObject();

			currentWholeAnimationLoops = 0;
			if (startFromDefault)
			{
				TBNode node = myTransform.parent.GetComponent<TBNode>();
				if (node)
				{
					node.ResetToOriginal();
				}
			}
			if( animTimeSlot != null)
			{
				animTimeSlot.Reset();
			}					

			if (delay.HasDelay())
			{
				foreach(var sound in sounds)
				{
					sound.Stop();
				}
				delay.StartDelayFromBeginning();
				
				if (scriptManager)
				{
					EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
					eventInfo.animationController = this;
					eventInfo.type = ScriptEventAnimType.Started;
					scriptManager.TriggerEvent(eventInfo);
				}
			}
			else
			{				
				Play(0);
			}
		}

		/// <summary>
		/// fromTime is how far past the end of the delay playback already is, so time that spilled
		/// over in the delay's last step is not lost.
		/// </summary>
		void Play(float fromTime) 
		{
			StopOtherAnimationsOnSameObject();
			
			Reset();
			
			if (widget == null)
			{
				widget = gameObject.GetComponentInParent<UIWidget>();
			}
			if (widget)
			{
				// The local position is saved and restored around the pivot change so the widget
				// stays where it is; the y anchor is flipped, so anchor (0.5, 0.3) gives offset
				// (0.5, 0.7).
				Vector3 postion = widget.transform.localPosition;
				widget.customPivotOffset = new Vector2(anchor.x, anchor.y * (-1) + 1);
				widget.transform.localPosition = postion;
				
				// The widget collider is refitted only if the widget already has one.
				if (widget.GetComponent<Collider>())
				{
					NGUITools.AddWidgetCollider(widget.gameObject);
				}
			}
			
			TBNode node = myTransform.parent.GetComponent<TBNode>();
			if (node && node.center)
			{
				node.center.Reposition();
			}
			
			// Reverse playback starts at the end of the repetition and counts down.
			if (IsReversePlaying() == false)
			{
				currentTime = fromTime;
			}
			else
			{
				currentTime = repetitionTime - fromTime;
			}
			cumulatedTime = fromTime;
			
			currentFrame = TBAnimationHelper.ConvertTimeToFrame(currentTime, fps);
			
			for (int i = 0;i < animatedValues.Count; i++)
			{
				animatedValues[i].OnPlay();
			}
			
			foreach(var sound in sounds)
			{
				sound.Play();
			}
			
			isPlaying = true;
			startedAnimation = true;
			
			if (usePhysic && animatedValues.Count == 1 && animatedValues[0].GetComponent<TBPhysicAnimation>())
			{
			}
			else if (!delay.IsWaiting())
			{
				// Advances the first step at once instead of waiting for the next Update.
				PlayAnimation();
				
				// With a delay, the public Play already sent Started when the delay began, so it
				// is not sent a second time.
				if (scriptManager && !delay.HasDelay())
				{
					EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
					eventInfo.animationController = this;
					eventInfo.type = ScriptEventAnimType.Started;
					scriptManager.TriggerEvent(eventInfo);
				}
			}
		}
		
		/// <summary>
		/// Siblings are paused, not stopped, so they keep their position and can be resumed.
		/// </summary>
		void StopOtherAnimationsOnSameObject() 
		{
			if (siblingAnimations != null)
			{
				foreach(var sibling in siblingAnimations)
				{
					sibling.Pause();
				}
			}
		}
		
		/// <summary>
		/// While the delay waits only the delay is frozen; otherwise pausing needs a started,
		/// playing animation, and animated values and sounds are paused with it.
		/// </summary>
		public void Pause() 
		{            
			if (delay.IsWaiting())
			{
				isPaused = true;
				delay.SetProgress(delay.GetCurrentTime(), false);
			}
			else if (isPlaying == true && startedAnimation == true)
			{
				isPaused = true;
				isPlaying = false;
				for (int i = 0;i < animatedValues.Count; i++)
				{
					animatedValues[i].OnPause(true);
				}
				foreach(var sound in sounds)
				{
					sound.Pause();
				}
				
				if (scriptManager)
				{
					EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
					eventInfo.animationController = this;
					eventInfo.type = ScriptEventAnimType.Paused;
					scriptManager.TriggerEvent(eventInfo);
				}
			}
		}
		
		/// <summary>
		/// Only acts on a paused controller. Resumes either the delay or the animation, and sets
		/// isPlaying again only when the animation had not finished.
		/// </summary>
		public void Unpause() 
		{
			if (isPaused == true)
			{
				StopOtherAnimationsOnSameObject();
				
				if (delay.IsWaiting())
				{
					isPaused = false;
					delay.SetProgress(delay.GetCurrentTime(), true);
					
					if (scriptManager)
					{
						EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
						eventInfo.animationController = this;
						eventInfo.type = ScriptEventAnimType.Resumed;
						scriptManager.TriggerEvent(eventInfo);
					}
				}
				else if (startedAnimation == true)
				{
					isPaused = false;
					for (int i = 0;i < animatedValues.Count; i++)
					{
						animatedValues[i].OnPause(false);
					}
					foreach(var sound in sounds)
					{
						sound.Unpause();
					}
					if (isFinished == false)
					{
						isPlaying = true;
					}
					
					if (scriptManager)
					{
						EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
						eventInfo.animationController = this;
						eventInfo.type = ScriptEventAnimType.Resumed;
						scriptManager.TriggerEvent(eventInfo);
					}
				}
			}
		}

		/// <summary>
		/// Paused resumes, unless resumeFromStart is set and the animation had finished, which
		/// restarts it. Playing or waiting pauses. Finished restarts only with resumeFromStart. Any
		/// other state starts playing.
		/// </summary>
		public void TogglePause(bool resumeFromStart = false)
		{
			if (isPaused == true)
			{
				if (resumeFromStart && isFinished)
				{
					Play();
				}
				else
				{
					Unpause();
				}
			}
			else if (delay.IsWaiting() || isPlaying)
			{
				Pause();
			}
			else if (isFinished)
			{
				// if requested, play animation from start
				if (resumeFromStart)
				{
					Play();
				}
			}
			else
			{
				Play();
			}
		}

		/// <summary>
		/// Resuming from pause goes through Play, so playback starts over from the beginning.
		/// </summary>
		public void TogglePlayPause()
		{
			if (isPaused == true || isPlaying == false)
			{
				isPaused = false;
				Play();
			}
			else
			{
				Pause();
			}
		}

		/// <summary>
		/// Rewinds to the start and clears all run state. updateValues pushes the reset frame to
		/// the animated values and resets the parent node; throwEvent controls the Stopped event.
		/// </summary>
		public void Stop(bool updateValues = true, bool throwEvent = true) 
		{            
			endedNaturally = false;
			currentWholeAnimationLoops = 0;
			
			Reset();
			
			if (updateValues == true)
			{
				// Passes false so animTimeSlot is not moved while values are pushed.
				UpdateValues(false);
			}
			isPlaying = false;
			isPaused = false;
			if (delay)
			{
				delay.StopDelay();
			}
			isFinished = false;
			startedAnimation = false;

			for (int i = 0; i < animatedValues.Count; i++)
			{
				animatedValues[i].OnStop();
			}
			foreach(var sound in sounds)
			{
				sound.Stop();
			}
			
			if (updateValues && myTransform.parent != null)
			{
				TBNode node = myTransform.parent.GetComponent<TBNode>();
				if (node)
				{
					node.ResetToOriginal();
				}
			}
			
			if (scriptManager && throwEvent == true)
			{
				EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
				eventInfo.animationController = this;
				eventInfo.type = ScriptEventAnimType.Stopped;
				scriptManager.TriggerEvent(eventInfo);
			}
		}
		
		public void ToggleStop() 
		{
			// An active dynamic physic animation counts as running, so the toggle stops it instead
			// of starting a new run.
			if (isPlaying == true || IsDynamicPhysicActive())
			{
				Stop();
			}
			else
			{
				Play();
			}				
		}

		/// <summary>
		/// Moves back to the first frame and shows it, without changing isPlaying.
		/// </summary>
		public void Rewind()
		{
			currentWholeAnimationLoops = 0;
			Reset();
			UpdateValues();
		}
		
		/// <summary>
		/// Returns to the first repetition and stops the delay, but does not change isPlaying, so a
		/// looping run keeps going after PlayAnimation calls this.
		/// </summary>
		void Reset() 
		{
			isFinished = false;
			
			delay.StopDelay();
			
			// Only Reverse mode starts backwards; ping-pong then flips the flag at each wrap.
			if (playMode != AnimationPlayDirectionMode.Reverse)
			{
				playBackwards = false;
			}
			else
			{
				playBackwards = true;
			}

			cumulatedTime = 0;
			currentRepetion = 1;
			
			isPaused = false;

			ResetRepetion();

			foreach(var sound in sounds)
			{
				sound.Stop();
			}		
		}
		
		/// <summary>
		/// Puts time and frame at the start of one repetition, or at its end when it plays
		/// backwards, and tells every animated value which end it is at.
		/// </summary>
		private void ResetRepetion()
		{
			bool reverse = IsReversePlaying();
			
			if (reverse == false)
			{
				currentTime = 0;
				currentFrame = 0;

				foreach(var sound in sounds)
				{
					sound.Stop();
				}
			}
			else
			{
				currentTime = repetitionTime;
				currentFrame = totalFrames - 1;
			}

			for (int i = 0;i < animatedValues.Count; i++)
			{
				animatedValues[i].ResetRepetion(reverse);
			}
		}

		public float TotalTime() 
		{
			// Length of one run; totalFrames 31 at 30 fps with 2 repetitions gives 30 × (1/30) × 2
			// = 2 seconds.
			float total = (totalFrames - 1) * (1/fps) * repetitions;	
			return total;	
		}
		
		public bool IsReversePlaying()
		{
			// Without ping-pong the direction comes only from playMode; with ping-pong it comes
			// only from playBackwards.
			return (playMode == AnimationPlayDirectionMode.Reverse && pingpong == false) || (pingpong == true && playBackwards == true);
		}

		public bool IsInPong()
		{
			if (pingpong)
			{
				return playBackwards;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Pushes currentFrame and currentTime to every animated value; when playSounds is set,
		/// also moves animTimeSlot.
		/// </summary>
		void UpdateValues(bool playSounds = true) 
		{
			if (playSounds && animTimeSlot != null)
			{
				if (pingpong && IsReversePlaying())
				{
					// Mirrors the pong half so the time slot sees one rising timeline;
					// repetitionTime 1 and currentTime 0.3 give 1.7.
					float time = repetitionTime - currentTime + repetitionTime;
					animTimeSlot.UpdateTime(time);
				}
				else
				{
					animTimeSlot.UpdateTime(currentTime);
				}
			}
			
			for (int i = 0;i < animatedValues.Count; i++)
			{
			 	animatedValues[i].UpdateValue(currentFrame, currentTime);
			}
		}

		/// <summary>
		/// One step of playback: advance by the slot's deltaTime, wrap at repetition ends, and at
		/// the end of the run either finish or start the next loop.
		/// </summary>
		void PlayAnimation()
		{
			if (isPlaying == true && isDragable == false)
			{
				// Local flag for this step; the field of the same name is set by AnimFinished.
				bool isFinished = false;
							
				float time = timeSlot.deltaTime;
				cumulatedTime += time;				
				
				if (IsReversePlaying() == false)
				{
					currentTime += time;
				}	
				else
				{
					currentTime -= time;
				}
				currentFrame = TBAnimationHelper.ConvertTimeToFrame(currentTime, fps);
				
				if (cumulatedTime < TotalTime())
				{
					// currentTime is tested directly because the frame conversion truncates toward
					// zero, so a small negative time still gives frame 0.
					if (currentFrame >= totalFrames - 1 || currentTime < 0)
					{
						if (pingpong)
						{
							playBackwards = !playBackwards;
						}
						
						ResetRepetion();
					
						if (IsReversePlaying() == false)
						{
							// Carries the overshoot into the next repetition; cumulatedTime 1.02
							// in repetition 1 with repetitionTime 1 gives currentTime 0.02.
							currentTime = cumulatedTime - currentRepetion * repetitionTime;
						}
						else
						{
							currentTime = -cumulatedTime + currentRepetion * repetitionTime;
							
							// Backwards the overshoot is measured from the end, e.g. -1.02 + 1 =
							// -0.02 then +1 = 0.98.
							if (pingpong || playMode != AnimationPlayDirectionMode.Once)
							{
								currentTime += repetitionTime;
							}
						}
						
						currentFrame = TBAnimationHelper.ConvertTimeToFrame(currentTime, fps);						
						
						currentRepetion++;
						
						if (scriptManager)
						{
							EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
							eventInfo.animationController = this;
							eventInfo.type = ScriptEventAnimType.DidEndLoop;
							scriptManager.TriggerEvent(eventInfo);
						}
					}
				}
				else 
				{
					if (loop == false)
					{
						// Snaps to whichever end of the repetition is nearer, so the last shown
						// frame is exactly the first or last.
						if (currentTime < repetitionTime / 2f)
						{
							currentFrame = 0;
							currentTime = 0;
						}
						else
						{
							currentFrame = totalFrames - 1;
							currentTime = repetitionTime;
						}
						isFinished = true;
					}
					else
					{
						// Counts the completed run and starts the next one from the first
						// repetition while isPlaying stays true.
						currentWholeAnimationLoops++;
						Reset();
					}
				}
				
				UpdateValues();
				
				if (isFinished == true)
				{
					AnimFinished();
				}
			}
		}
		
		/// <summary>
		/// Runs once when a non-looping run ends: it stops the animated values and sounds, fires
		/// finishedTrigger, onFinished and the Ended event.
		/// </summary>
		void AnimFinished() 
		{
			endedNaturally = true;
			
			// With usePhysic only endedNaturally is recorded and the controller stays playing.
			if (usePhysic == true)
			{	
				return;
			}
			
			isPlaying = false;
			isFinished = true;
			startedAnimation = false;
			
			delay.StopDelay();
			
			for (int i = 0; i < animatedValues.Count; i++)
			{
				animatedValues[i].OnFinished();
			}
			foreach(var sound in sounds)
			{
				sound.Stop();
			}
			
			foreach(BaseTrigger trigger in finishedTrigger)
			{
				trigger.Ignition();
			}
			
			if (onFinished != null)
			{
				onFinished();
			}
			
			if (scriptManager)
			{
				EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
				eventInfo.animationController = this;
				eventInfo.type = ScriptEventAnimType.Ended;
				scriptManager.TriggerEvent(eventInfo);
			}
		}

		/// <summary>
		/// Seeks to an absolute time measured from the start of the delay. Times inside the delay
		/// move the delay and turn playback into waiting; later times rebuild loop count,
		/// repetition, direction and local time from scratch. Negative times are ignored.
		/// </summary>
		public void SetAnimationProgress(float time, bool playSounds = true)
		{
			if (time < 0)
			{
				return;
			}
			
			if (time < delay.delayTime)
			{
				foreach(var sound in sounds)
				{
					sound.Stop();
				}
				
				delay.SetProgress(time, delay.IsWaiting());
				
				// if the animation is playing, we skip/rewind and change the status to be waiting
				if (isPlaying)
				{
					delay.SetProgress(delay.GetCurrentTime(), true);
					startedAnimation = false;
					isPlaying = false;
				}
			}
			else
			{				
				// if it was waiting, start the animation again 
				if (delay.IsWaiting())
				{
					isPlaying = true;
					startedAnimation = true;
				}

				// Marks the delay as complete, and the rest is animation time.
				delay.SetProgress(delay.delayTime, false);
				
				float animTime = time - delay.delayTime;
				
				if (widget == null)
				{
					widget = gameObject.GetComponentInParent<UIWidget>();
				}
				if (widget)
				{
					Vector3 postion = widget.transform.localPosition;
					widget.customPivotOffset = new Vector2(anchor.x, anchor.y * (-1) + 1);
					widget.transform.localPosition = postion;
					
					if (widget.GetComponent<Collider>())
					{
						NGUITools.AddWidgetCollider(widget.gameObject);
					}
				}
				
				TBNode node = myTransform.parent.GetComponent<TBNode>();
				if (node && node.center)
				{
					node.center.Reposition();
				}
				
				// try to calculate the values for the current time
				if (animTime > TotalTime())
				{
					// E.g. delayTime 0.5, time 2.7 and TotalTime 2 give animTime 2.2; looping
					// gives 1 whole loop and cumulatedTime 0.2, while non-looping clamps
					// cumulatedTime to 2.
					if (loop)
					{
						currentWholeAnimationLoops = Mathf.FloorToInt(animTime / TotalTime());
						cumulatedTime = animTime - currentWholeAnimationLoops * TotalTime();
					}
					else
					{
						currentWholeAnimationLoops = 0;

						// animation played completely, stop it.
						cumulatedTime = TotalTime();
					}
				}
				else
				{
					currentWholeAnimationLoops = 0;
					cumulatedTime = animTime;
				}
				
				// Ceiling picks the repetition containing the time; 0.2 gives 1 and exactly 2.0
				// gives 2, and time 0 is raised to 1.
				currentRepetion = Mathf.CeilToInt(cumulatedTime / repetitionTime);
				if (currentRepetion == 0)
				{
					currentRepetion = 1;
				}
				
				// Ping-pong alternates by parity: forward modes run backwards on even repetitions,
				// Reverse mode on odd ones.
				if (playMode != AnimationPlayDirectionMode.Reverse)
				{
					if (pingpong)
					{
						playBackwards = (currentRepetion % 2 == 0);
					}
					else
					{
						playBackwards = false;
					}
				}
				else
				{
					if (pingpong)
					{
						playBackwards = (currentRepetion % 2 == 1);
					}
					else
					{
						playBackwards = true;
					}
				}
				
				// Patch 1.1.8: calculation of time was broken because of parts cut off after modulo division
				if (pingpong)
				{
					// The remainder is the time inside the repetition; at an exact boundary the
					// matching end is used instead, so the clamped case above (cumulatedTime 2,
					// repetition 2, backwards) gives currentTime 0.
					if ((cumulatedTime % repetitionTime) != 0)
					{
						if (playBackwards)
						{
							currentTime = (cumulatedTime % repetitionTime);
							currentTime = repetitionTime - currentTime;
						}
						else
						{
							currentTime = (cumulatedTime % repetitionTime);
						}
					}
					else
					{
						if (playBackwards)
						{
							currentTime = 0;
						}
						else
						{
							currentTime = (cumulatedTime < repetitionTime) ? 0 : repetitionTime;
						}
					}
				}
				else
				{
					if ((cumulatedTime % repetitionTime) != 0)
					{
						currentTime = (cumulatedTime % repetitionTime);
					}
					else
					{
						// At an exact multiple the time sits at the end of the repetition, except
						// at 0.
						currentTime = (cumulatedTime < repetitionTime) ? 0 : repetitionTime;
					}
					if (playBackwards)
					{
						currentTime = repetitionTime - currentTime;
					}
				}
				
				currentFrame = TBAnimationHelper.ConvertTimeToFrame(currentTime, fps);
				
				foreach(var sound in sounds)
				{
					sound.Stop();				
				}
				
				// Shows the seeked frame first, then restarts the time slots so the next step
				// starts from here, and seeks any movie to the new local time.
				UpdateValues(playSounds);				

				GetTimeSlot().Reset();			

				if( animTimeSlot != null)
				{
					animTimeSlot.Reset();				
				}	

				for(int i = 0 ; i < animatedValues.Count ; i++)
				{
					animatedValues[i].SeekMovieTo(currentTime);
				}
			}
		}

		/// <summary>
		/// Stops without a Stopped event and leaves the controller reset, not paused and not
		/// playing.
		/// </summary>
		public void UnloadAnimation()
		{
			isPaused = false;
			isPlaying = false;
			isFinished = false;
			
			delay.StopDelay();

			Stop(true, false);
			Reset();
		}

		/// <summary>
		/// deltaTime is the time past the end of the delay, so playback starts already that far in.
		/// </summary>
		public void DelayFinished( float deltaTime)
		{
			Play(deltaTime);
			
			if (scriptManager)
			{
				EventAnimationScriptInfo eventInfo = new EventAnimationScriptInfo();
				eventInfo.animationController = this;
				eventInfo.type = ScriptEventAnimType.DidEndDelay;
				scriptManager.TriggerEvent(eventInfo);
			}
		}

		/// <summary>
		/// While the delay waits nothing advances; PlayAnimation itself checks isPlaying and
		/// isDragable.
		/// </summary>
		void Update () 
		{
			if (delay.IsWaiting() == false)
			{
				PlayAnimation();
			}
		}

		// used to determine if the animation is for selecting speech animations 
		// used in the VoiceOver functions e.g. when using "Pause at selection"
		public bool HasSpeechAnimation()
		{
			for (int i = 0; i < animatedValues.Count; i++)
			{
				TBBaseAnimation animValue = animatedValues[i];
				if (animValue.GetComponent<TBSpeechAnimation>())
				{
					return true;
				}
			}
			return false;
		}

		// used to determine, if some keyframes are for moving an object
		// used in the VoiceOver functions e.g. when using "Pause at selection"
		public bool HasPositionOrRotationKeys()
		{
			// Only position, rotation and path animations with at least one key frame count.
			for (int i = 0; i < animatedValues.Count; i++)
			{
				TBBaseAnimation animValue = animatedValues[i];
				if (animValue.GetComponent<TBPositionAnimation>() || animValue.GetComponent<TBRotationAnimation>() || animValue.GetComponent<TBPathAnimation>())
				{
					if (animValue.KeyFrameCount() > 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		// used to determine if the object is moving (or rotating) in the current frame
		// used in the VoiceOver functions e.g. when using "Pause at selection", to 
		// find out if the animation moves towards the selected object
		public bool HasReachedLastPositionOrRotationKeyframe(out int highestIndex)
		{
			// highestIndex ends as the value of the last animation checked, and the method returns
			// false as soon as any one of them has a key frame after currentFrame.
			highestIndex = 0;

			for (int i = 0; i < animatedValues.Count; i++)
			{
				TBBaseAnimation animValue = animatedValues[i];
				if (animValue.GetComponent<TBPositionAnimation>() || animValue.GetComponent<TBRotationAnimation>() || animValue.GetComponent<TBPathAnimation>())
				{
					highestIndex = animValue.HighestKeyframeIndex();
					if (highestIndex > this.currentFrame)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
