/*
 * Overlap transition. It sets pivot and anchor like the slide transition, but the tween runs
 * between minus and plus half of the current screenshot's size. For example, Right with a width of
 * 1024 runs from (-512, 0, 0) to (512, 0, 0). The duration is set only by the base Setup.
 */
using UnityEngine;

namespace WelreNia
{
	public class SceneOverlapController : BaseTransitionController
	{
		public TCAnchor anchor;

		public override void Setup(float time, AnimDirection direction)
		{
			base.Setup(time, direction);
			TweenPosition overlapTween = tween.GetComponent<TweenPosition>();

			switch (direction)
			{
				case AnimDirection.Top:
					nextSceneTex.pivot = UIWidget.Pivot.Bottom;
					anchor.side = TCAnchor.Side.Top;
					// Width and height are integers, so the halves are rounded down: a height of
					// 767 gives 383.
					overlapTween.from = new Vector3(0.0f, currentSceneTex.height / 2, 0.0f);
					overlapTween.to = new Vector3(0.0f, -currentSceneTex.height / 2, 0.0f);
					break;
				case AnimDirection.Bottom:
					nextSceneTex.pivot = UIWidget.Pivot.Top;
					anchor.side = TCAnchor.Side.Bottom;
					overlapTween.from = new Vector3(0.0f, -currentSceneTex.height / 2, 0.0f);
					overlapTween.to = new Vector3(0.0f, currentSceneTex.height / 2, 0.0f);
					break;
				case AnimDirection.Right:
					nextSceneTex.pivot = UIWidget.Pivot.Right;
					anchor.side = TCAnchor.Side.Left;
					overlapTween.from = new Vector3(-currentSceneTex.width / 2, 0.0f, 0.0f);
					overlapTween.to = new Vector3(currentSceneTex.width / 2, 0.0f, 0.0f);
					break;
				case AnimDirection.Left:
					nextSceneTex.pivot = UIWidget.Pivot.Left;
					anchor.side = TCAnchor.Side.Right;
					overlapTween.from = new Vector3(currentSceneTex.width / 2, 0.0f, 0.0f);
					overlapTween.to = new Vector3(-currentSceneTex.width / 2, 0.0f, 0.0f);
					break;
			}

			anchor.RePosition();
		}
	}
}
