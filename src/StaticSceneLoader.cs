/*
 * Transition that does not wait for an animation. When the change starts, it hides and clears the
 * current screenshot and reports the change finished at once. Its other overrides only call the
 * base.
 */
using UnityEngine;

namespace WelreNia
{
	public class StaticSceneLoader : BaseTransitionController
	{
		protected override void Init()
		{
			base.Init();
		}

		protected override void ReceiveCurrentScreenshot(Texture tex)
		{
			base.ReceiveCurrentScreenshot(tex);
		}

		protected override void ReceiveNextScreenshot(Texture tex)
		{
			base.ReceiveNextScreenshot(tex);
		}

		protected override void ChangeStarted()
		{
			base.ChangeStarted();

			currentSceneTex.gameObject.SetActive(false);
			currentSceneTex.mainTexture = null;
			sceneChangeModel.SceneChangeFinished();
		}
	}
}
