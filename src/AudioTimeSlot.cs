/*
 * Drives a TimeSlot clock from an AudioSource's playback position rather than from frame time.
 * Play sets the seconds-per-sample factor and takes a first reading. CountTime then converts
 * timeSamples to seconds at most once per frame. Pause, UnPause and Stop gate or clear that
 * counting. In the editor outside play mode, both time getters read the source directly, so the
 * clock follows scrubbing without any counting.
 */
using UnityEngine;

namespace WelreNia
{
	public class AudioTimeSlot : TimeSlot
	{
		public AudioSource source;

		private int countedThisFrame;

		private bool playing;

		private bool paused;
		/// <summary>
		/// Seconds per sample, set from the clip's frequency in Play. For example, 44100 Hz gives
		/// about 0.0000227, so 88200 samples read as 2 seconds. If the clip is missing, it keeps
		/// its previous value.
		/// </summary>
		public float inverseFrequency = -1f;

		public override float unscaledTime
		{
			get
			{
				if (Application.isEditor && !Application.isPlaying && this.source != null)
				{
					return (float)this.source.timeSamples * this.inverseFrequency;
				}
				return this._unscaledTime;
			}
		}

		public override float time
		{
			get
			{
				if (Application.isEditor && !Application.isPlaying && this.source != null)
				{
					return (float)this.source.timeSamples * this.inverseFrequency;
				}
				return this._time;
			}
		}

		public void Play()
		{
			if (this.source.clip)
			{
				this.inverseFrequency = 1f / (float)this.source.clip.frequency;
			}
			float num = (float)this.source.timeSamples * this.inverseFrequency;
			this._timeScale = 1f;
			// The delta is measured against the last recorded unscaled time, so resuming does not
			// jump the scaled clock; time scale is forced back to 1 first.
			this._unscaledDeltaTime = num - this._unscaledTime;
			this._unscaledTime = num;
			this._deltaTime = this._unscaledDeltaTime * this._timeScale;
			this._time += this._deltaTime;
			this.paused = false;
			this.playing = true;
			this.CountTime();
		}

		public void Stop()
		{
			this.playing = false;
			this._unscaledTime = 0f;
			this._unscaledDeltaTime = 0f;
			this._time = 0f;
			this._deltaTime = 0f;
			this._timeScale = 1f;
			this.paused = false;
		}

		public void Pause()
		{
			this.paused = true;
		}

		public void UnPause()
		{
			this.paused = false;
		}

		public override void Reset()
		{
			base.Reset();
			if (this.playing && this.source != null)
			{
				this._unscaledTime = (float)this.source.timeSamples * this.inverseFrequency;
			}
			// Moving the frame stamp off the current frame number lets CountTime take another
			// reading within the same frame after a reset.
			this.countedThisFrame--;
		}

		protected override void CountTime()
		{
			if (this.paused)
			{
				return;
			}
			// The frame stamp keeps several calls in one frame from reading the sample position
			// more than once.
			if (this.playing && this.source != null && this.countedThisFrame != Time.frameCount)
			{
				if (this.source.isPlaying)
				{
					this.countedThisFrame = Time.frameCount;
					float num = (float)this.source.timeSamples * this.inverseFrequency;
					this._unscaledDeltaTime = num - this._unscaledTime;
					this._unscaledTime = num;
					this._deltaTime = this._unscaledDeltaTime * this._timeScale;
					this._time += this._deltaTime;
					return;
				}
				// Once the source has stopped, time is first pushed to the clip's end so the last
				// stretch is still counted. For example, at 9.9 s of a 10 s clip the delta is 0.1.
				// The next call finds time already at the end and calls Stop, which zeroes the
				// clock.
				if (this.source.clip)
				{
					if (this._unscaledTime < this.source.clip.length)
					{
						this._unscaledDeltaTime = this.source.clip.length - this._unscaledTime;
						this._unscaledTime = this.source.clip.length;
						this._deltaTime = this._unscaledDeltaTime * this._timeScale;
						this._time += this._deltaTime;
						return;
					}
					this.Stop();
					return;
				}
				else
				{
					this.Stop();
				}
			}
		}
	}
}
