/*
 * Plays a list of audio sources one after another when the button is clicked, highlighting the
 * label paired with the source that is playing. A second click stops everything and restores the
 * label. ToggleAudio starts at the first source that can load its clip. Each source's finished
 * event calls AudioFinished, which moves on to the next loaded source until the list runs out.
 * currentAudioIndex is -1 whenever nothing is playing, and previousColor keeps the original color
 * of the one highlighted label.
 */
using UnityEngine;

namespace WelreNia
{
	public class AudioToggle : TBBase
	{
		public bool playOnEnable;
		public AudioSourceController[] audios;
		public ButtonViewPresenter button;
		public UILabel[] labels;
		public Color highlightColor;

		private Color previousColor;

		/// <summary>
		/// -1 means idle; otherwise it indexes both audios and labels, and ToggleAudio and
		/// AudioFinished read labels without a bounds check.
		/// </summary>
		private int currentAudioIndex = -1;

		protected override void Init()
		{
			base.Init();
			// Subscribing every source's finished event is what chains playback from one source to
			// the next.
			button.Clicked += ToggleAudio;
			foreach (var ac in audios)
			{
				ac.OnFinishedPlaying += AudioFinished;
			}
		}	

		void OnEnable()
		{
			if (playOnEnable)
			{
				ToggleAudio();
			}
		}

		/// <summary>
		/// Disabling restores the highlighted label and stops every source, so enabling again
		/// starts the sequence from the first source.
		/// </summary>
		void OnDisable()
		{
			if (currentAudioIndex >= 0 && currentAudioIndex < labels.Length && labels[currentAudioIndex] != null)
			{
				labels[currentAudioIndex].color = previousColor;
			}
			currentAudioIndex = -1;
			foreach (var ac in audios)
			{
				ac.Stop(false);
			}
		}

		public void ToggleAudio()
		{
			if (currentAudioIndex < 0)
			{
				currentAudioIndex = 0;
				// Skip sources whose clip cannot load; if none can, the index runs past the end
				// and is set back to -1 below, and the button is not selected.
				while (currentAudioIndex < audios.Length && !audios[currentAudioIndex].CanLoadClip())
				{
					currentAudioIndex++;
				}
				if (currentAudioIndex < audios.Length)
				{
					if (labels[currentAudioIndex] != null)
					{
						previousColor = labels[currentAudioIndex].color;
						labels[currentAudioIndex].color = highlightColor;
					}

					audios[currentAudioIndex].Play(false);
					button.Select();
				}
				else
				{
					currentAudioIndex = -1;
				}
			}
			else
			{
				if (labels[currentAudioIndex] != null)
				{
					labels[currentAudioIndex].color = previousColor;
				}
				currentAudioIndex = -1;
				foreach (var ac in audios)
				{
					ac.Stop(false);
				}
				button.UnSelect();
			}
		}

		/// <summary>
		/// A finished event that arrives after a stop finds the index at -1 and is ignored.
		/// </summary>
		private void AudioFinished()
		{
			if (currentAudioIndex >= 0)
			{
				if (labels[currentAudioIndex] != null)
				{
					labels[currentAudioIndex].color = previousColor;
				}
				currentAudioIndex++;
				// Advancing checks IsLoaded rather than CanLoadClip; with three sources where the
				// second is not loaded, finishing the first jumps to index 2.
				while (currentAudioIndex < audios.Length && !audios[currentAudioIndex].IsLoaded())
				{
					currentAudioIndex++;
				}
				if (currentAudioIndex < audios.Length)
				{
					if (labels[currentAudioIndex] != null)
					{
						previousColor = labels[currentAudioIndex].color;
						labels[currentAudioIndex].color = highlightColor;
					}
					audios[currentAudioIndex].Play(false);
				}
				else
				{
					currentAudioIndex = -1;
					button.UnSelect();
				}
			}
		}
	}
}
