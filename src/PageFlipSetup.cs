/*
 * Applies custom page-flip options. It removes the pitch module when pitch is off and points the
 * audio loader to a file path when one is given. It also tints the page back and sets the curl
 * speed.
 */
using UnityEngine;

namespace WelreNia
{
	public class PageFlipSetup : TBBase
	{
		public AudioPitchModule PitchModule;
		public AudioLoadModule LoadModule;

		public Material BackMaterial;
		public PageCurl pageCurler;

		public void SetupCustomPageflip(string audioFile, Color pageColor, bool pitch, float timeFactor)
		{
			if (!pitch)
				Destroy(PitchModule);

			if (!string.IsNullOrEmpty(audioFile))
			{
				LoadModule.loadFromResources = false;
				LoadModule.pathToFile = audioFile;
			}

			BackMaterial.color = pageColor;
			// The curl factor is the inverse of timeFactor, e.g. 2 gives 0.5.
			pageCurler.timeFactor = 1f / timeFactor;
		}
	}
}
