/*
 * Switches the memory game to portrait: it clears the aspect fitter's height flag, sets a 1536 by
 * 2048 target and stacks the grid vertically.
 */
using UnityEngine;

namespace WelreNia
{
	public class MemoryPortraitModifier : BaseGameModifier
	{
		public FitToAspectRatio memoryAspect;
		public UIGrid memoryGrid;

		public override void ModifyGame()
		{
			base.ModifyGame();
			memoryAspect.height = false;
			memoryAspect.TargetWidth = 1536;
			memoryAspect.TargetHeight = 2048;
			memoryGrid.arrangement = UIGrid.Arrangement.Vertical;
		}
	}
}
