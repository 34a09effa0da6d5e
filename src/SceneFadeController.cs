/*
 * Fade transition that drives a second tween, nextTween, together with the base tween. Both get
 * the same duration, both are rewound by the time the next screenshot arrives, and both play at
 * the start. Only the base tween's finish ends the change.
 */
using UnityEngine;

namespace WelreNia
{
	public class SceneFadeController : BaseTransitionController
	{
		public UITweener nextTween;

		public override void Setup(float time)
		{
			base.Setup(time);
			nextTween.duration = time;
		}

		protected override void ReceiveCurrentScreenshot(Texture tex)
		{
			base.ReceiveCurrentScreenshot(tex);
			nextTween.ResetToBeginning();
		}

		protected override void ReceiveNextScreenshot(Texture tex)
		{
			base.ReceiveNextScreenshot(tex);
			tween.ResetToBeginning();
		}

		protected override void ChangeStarted()
		{
			base.ChangeStarted();
			nextTween.Play(true);
		}
	}
}
