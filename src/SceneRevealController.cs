/*
 * Reveal transition. The tween always starts at the origin and moves one full screenshot size. Its
 * sign is the reverse of the slide transition: Top moves up by the height, and Right moves left by
 * the width. Pivot and anchor are left as they are.
 */
using UnityEngine;

namespace WelreNia
{
	public class SceneRevealController : BaseTransitionController
	{
		public override void Setup(float time, AnimDirection direction)
		{
			base.Setup(time, direction);
			TweenPosition moveTween = tween.GetComponent<TweenPosition>();

			switch (direction)
			{
				case AnimDirection.Top:
					moveTween.from = new Vector3(0.0f, 0.0f, 0.0f);
					moveTween.to = new Vector3(0.0f, currentSceneTex.height, 0.0f);
					break;
				case AnimDirection.Bottom:
					moveTween.from = new Vector3(0.0f, 0.0f, 0.0f);
					moveTween.to = new Vector3(0.0f, -currentSceneTex.height, 0.0f);
					break;
				case AnimDirection.Right:
					moveTween.from = new Vector3(0.0f, 0.0f, 0.0f);
					moveTween.to = new Vector3(-currentSceneTex.width, 0.0f, 0.0f);
					break;
				case AnimDirection.Left:
					moveTween.from = new Vector3(0.0f, 0.0f, 0.0f);
					moveTween.to = new Vector3(currentSceneTex.width, 0.0f, 0.0f);
					break;
			}
		}
	}
}
