/*
 * Plays a movie through a MediaPlayer in step with the animation controller and shows its frames
 * on a UITexture. Play restarts the media from the start, and pause and stop follow the
 * controller. Each controller update restarts a finished movie and copies the latest frame into
 * the texture. Volume is a factor of the named audio slot's volume, and both the slot's observer
 * and a per-frame check in Update push the scaled level to the player.
 */
using WelreNia;
using UnityEngine;
using RenderHeads.Media.AVProVideo;

namespace WelreNia
{
	public class TBMovieAnimation : TBBaseAnimation
	{
		public UITexture uiTexture;
		public MediaPlayer mediaPlayer;
		public float myVolume = 1.0f;
		private AudioSlot audioSlot;
		public float adjustedVolume = 1.0f;
		public string audioSlotName = "Background";
		
		private float currentAudioFactor = 1f;
		
		public TBMovieAnimation() : base()
		{
		}

		protected override void Init ()
		{
			base.Init ();
			mediaPlayer.m_Loop = AnimController.loop;
			audioSlot = Singleton<AudioSlotManager>.Instance.GetAudioSlot(audioSlotName);
			// Subscribing lets slot volume and mute changes reach the player; OnDestroy removes
			// the handler.
			audioSlot.UpdateObserver += SetToSlotValues;
		}

		public override void OnPause (bool paused)
		{
			base.OnPause (paused);
			if(paused==true)
			{
				if(mediaPlayer.Control.IsPlaying()==true)
					mediaPlayer.Pause();
			}
			else
			{
				if(mediaPlayer.Control.IsPaused()==true)
					mediaPlayer.Play();
			}
		}

		public override void OnPlay ()
		{
			base.OnPlay ();
			// Stopping and rewinding first make each play start from the beginning, even after a
			// pause.
			mediaPlayer.Stop ();
			mediaPlayer.Control.SetLooping(AnimController.loop);
			mediaPlayer.Rewind(false);
			mediaPlayer.Play ();
		}

		public override void OnStop()
		{
			base.OnStop ();
			mediaPlayer.Rewind(true);
			mediaPlayer.Stop ();
		}
		
		public override void OnFinished()
		{
			base.OnFinished ();
		}

		/// <summary>
		/// myVolume keeps the requested factor and adjustedVolume keeps the level sent to the
		/// player. Example: 0.5 with a slot volume of 0.8 sends 0.4, and currentAudioFactor becomes
		/// 0.4 / 0.8 = 0.5. A slot volume of 0 sets the factor to 0.
		/// </summary>
		public void SetVolume(float newVolume)
		{
			myVolume = newVolume;
			float vol = newVolume;
			float maxVol = GetMaxVolume();
			vol = newVolume * maxVol;
			
			if (maxVol != 0)
			{
				currentAudioFactor = vol / maxVol;
			}
			else
			{
				currentAudioFactor = 0;
			}

			adjustedVolume = vol;
			if (mediaPlayer.Control != null)
			{
				mediaPlayer.Control.SetVolume(vol);
			}
		}
		
		public float GetMaxVolume()
		{
			EnsureInitialized();

			if (audioSlot == null)
			{
				return 1f;
			}
			
			return audioSlot.GetVolume();
		}
		
		// Function called if observer is activated
		public void SetToSlotValues()
		{
			EnsureInitialized();

			if (mediaPlayer.Control != null)
			{
				mediaPlayer.Control.MuteAudio(audioSlot.IsMuted());
				mediaPlayer.Control.SetVolume(currentAudioFactor * GetMaxVolume());
			}
		}
		
		public override void SeekMovieTo (float time)
		{
			base.SeekMovieTo (time);
			if(mediaPlayer.Control!=null)
			{
				// Controller time is in seconds while Seek takes milliseconds, so 2.5 seconds
				// seeks to 2500.
				float milliSeconds = (time * 1000);
				mediaPlayer.Control.Seek(milliSeconds);
			}
		}
		
		public override void UpdateValue (int currentFrame, float currentTime)
		{
			base.UpdateValue (currentFrame, currentTime);

			if (mediaPlayer.Control != null)
			{
                // A movie that has reached its end is rewound and played again on the next
                // controller update.
                if (mediaPlayer.Control.IsFinished())
                {
                    mediaPlayer.Rewind(false);
					mediaPlayer.Play ();
                }
			}
			SetTexture();
		}
		
		public void SetTexture()
		{	
			if(mediaPlayer != null && mediaPlayer.TextureProducer != null)
			{
				Texture nextTexture = mediaPlayer.TextureProducer.GetTexture(0);
				
				if (nextTexture != null) 
				{	
					// The flip is applied only when the player reports that its frames need it.
					if(mediaPlayer.TextureProducer.RequiresVerticalFlip ()) 
						this.uiTexture.flip = UIBasicSprite.Flip.Vertically;
						
					this.uiTexture.mainTexture = nextTexture;
				}
			}
		}

        /// <summary>
        /// Any difference between the player's volume and the last level sent, whatever its source,
        /// is overwritten with the level that myVolume gives.
        /// </summary>
        void Update()
        {
            if (mediaPlayer.Control.GetVolume() != adjustedVolume)
            {
                SetVolume(myVolume);
            }
        }

		void OnDestroy()
		{
			// Removing the handler keeps the slot from calling into this destroyed component.
			if (audioSlot)
			{
				audioSlot.UpdateObserver -= SetToSlotValues;
			}
		}
	}
}
