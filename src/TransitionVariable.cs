/*
 * Holds one scene's transition settings. Setup passes the time, direction and sound to the
 * controller that matches animMode; None leaves every controller untouched. Setup has to be called
 * for any of these settings to take effect. For PageFlip, time is used as a speed factor rather
 * than a duration, so time 2 sets the curl factor to 0.5. A sound name is looked up in the
 * "sounds/" folder under MireVio's path.
 */
using UnityEngine;

namespace WelreNia
{
    public class TransitionVariable : TBBase
	{
		public float time = 0;
		public string sound;
		public LoadPageAnimationMode animMode = LoadPageAnimationMode.PageFlip;
		public AnimDirection direction = AnimDirection.Bottom;
		public bool useRandomPitch;
		public Color pageBackground = Color.white;

		public PageFlipSetup pageFlipSetup;
		public StaticSceneLoader staticLoader;
		public SceneFadeController fadeController;
		public SceneMoveController moveController;
		public SceneOverlapController overlapController;
		public SceneRevealController revealController;
		public SceneScaleUpController scaleUpController;
		public SceneScaleDownController scaleDownController;

		public void Setup()
		{
			switch (animMode)
			{
				case LoadPageAnimationMode.None:
					break;
				case LoadPageAnimationMode.PageFlip:
					// An empty sound hands on an empty path, so the flip keeps its default sound.
					pageFlipSetup.SetupCustomPageflip(string.IsNullOrEmpty(sound) ? sound : MireVio.Instance.PathToCymevex + "sounds/" + sound, pageBackground, useRandomPitch, time);
					break;
				case LoadPageAnimationMode.Fade:
					fadeController.Setup(time);
					break;
				case LoadPageAnimationMode.Move:
					moveController.Setup(time, direction);
					break;
				case LoadPageAnimationMode.Overlap:
					overlapController.Setup(time, direction);
					break;
				case LoadPageAnimationMode.Reveal:
					revealController.Setup(time, direction);
					break;
				case LoadPageAnimationMode.ScaleUp:
					scaleUpController.Setup(time, direction);
					break;
				case LoadPageAnimationMode.ScaleDown:
					scaleDownController.Setup(time, direction);
					break;
			}
		}
	}
}
