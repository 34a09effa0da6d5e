/*
 * Randomizes the sibling AudioSource's pitch around the pitch it had at initialization.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class AudioPitchModule : TBBase
	{
		AudioSource audioSource;
		float initialPitch;

		protected override void Init()
		{
			base.Init();
			if (audioSource == null){
				audioSource = GetComponent<AudioSource>();
			}
			initialPitch = audioSource.pitch;
		}

		public void RandomizePitch(float uniformLimit){
			RandomizePitch(uniformLimit, uniformLimit);
		}

		/// <summary>
		/// The limits are offsets, not factors: an initial pitch of 1 with limits 0.1 and 0.2 gives
		/// a pitch between 0.9 and 1.2.
		/// </summary>
		public void RandomizePitch(float lowerRelativeLimit, float upperRelativeLimit){
			if (audioSource){
				audioSource.pitch = UnityEngine.Random.Range(initialPitch-lowerRelativeLimit, initialPitch+upperRelativeLimit);
			}
		}

	}
}
