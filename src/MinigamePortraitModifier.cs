/*
 * Adapts a minigame scene to portrait. It moves the spell button anchor into the portrait
 * container and stretches every background vertically. Each of the five title anchors is then
 * pinned to the top left.
 */
using UnityEngine;

namespace WelreNia
{
	public class MinigamePortraitModifier : BaseGameModifier
	{
		public TCStretch[] backgroundStretches;
		public TCAnchor spellButtonAnchor;
		public TCAnchor titleIntro;
		public TCAnchor titleGame;
		public TCAnchor titleWin;
		public TCAnchor titleLose;
		public TCAnchor titleTie;

		//Portrait
		public GameObject spellPortraitContainer;

		public override void ModifyGame()
		{
			base.ModifyGame();

			spellButtonAnchor.container = spellPortraitContainer;

			foreach (var stretch in backgroundStretches)
			{
				stretch.style = TCStretch.Style.Vertical;
			}

			// Only the y part of the relative offset changes to -0.16, and the x part is kept; the
			// pixel offset is zeroed so no earlier pixel shift remains.
			titleIntro.relativeOffset = new Vector2(titleIntro.relativeOffset.x, -0.16f);
			titleIntro.pixelOffset = Vector2.zero;
			titleIntro.side = TCAnchor.Side.TopLeft;

			titleGame.relativeOffset = new Vector2(titleGame.relativeOffset.x, -0.16f);
			titleGame.pixelOffset = Vector2.zero;
			titleGame.side = TCAnchor.Side.TopLeft;

			titleWin.relativeOffset = new Vector2(titleWin.relativeOffset.x, -0.16f);
			titleWin.pixelOffset = Vector2.zero;
			titleWin.side = TCAnchor.Side.TopLeft;

			titleTie.relativeOffset = new Vector2(titleTie.relativeOffset.x, -0.16f);
			titleTie.pixelOffset = Vector2.zero;
			titleTie.side = TCAnchor.Side.TopLeft;

			titleLose.relativeOffset = new Vector2(titleLose.relativeOffset.x, -0.16f);
			titleLose.pixelOffset = Vector2.zero;
			titleLose.side = TCAnchor.Side.TopLeft;
		}
	}
}
