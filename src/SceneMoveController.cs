/*
 * Slide transition. For each direction, the next-scene image's pivot and the anchor are set to
 * opposite sides. The tween's end point is then set to one full screenshot width or height, e.g.
 * Top with a 768-high image ends at (0, -768, 0). Only the end point is set, so the start point
 * keeps its configured value.
 */
using UnityEngine;

namespace WelreNia
{
	public class SceneMoveController : BaseTransitionController
	{
		public TCAnchor anchor;

		public override void Setup(float time, AnimDirection direction)
		{
			base.Setup(time, direction);
			// This repeats the duration already set through the base Setup.
			tween.duration = time;

			TweenPosition moveTween = tween.GetComponent<TweenPosition>();

			switch (direction)
			{
				case AnimDirection.Top:
					nextSceneTex.pivot = UIWidget.Pivot.Bottom;
					anchor.side = TCAnchor.Side.Top;
					moveTween.to = new Vector3(0.0f, -currentSceneTex.height, 0.0f);
					break;
				case AnimDirection.Bottom:
					nextSceneTex.pivot = UIWidget.Pivot.Top;
					anchor.side = TCAnchor.Side.Bottom;
					moveTween.to = new Vector3(0.0f, currentSceneTex.height, 0.0f);
					break;
				case AnimDirection.Right:
					nextSceneTex.pivot = UIWidget.Pivot.Right;
					anchor.side = TCAnchor.Side.Left;
					moveTween.to = new Vector3(currentSceneTex.width, 0.0f, 0.0f);
					break;
				case AnimDirection.Left:
					nextSceneTex.pivot = UIWidget.Pivot.Left;
					anchor.side = TCAnchor.Side.Right;
					moveTween.to = new Vector3(-currentSceneTex.width, 0.0f, 0.0f);
					break;
			}

			// The anchor is repositioned after its side changes, so the next image moves to the
			// new edge before the tween plays.
			anchor.RePosition();
		}
	}
}
