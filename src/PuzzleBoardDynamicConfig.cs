/*
 * Computes a drag-snapping threshold that grows with the physical screen size: Init reads the
 * diagonal in inches and interpolates between the configured minimum and maximum thresholds.
 */
using UnityEngine;

namespace WelreNia
{
	//http://de.wikipedia.org/wiki/Bildschirmdiagonale
	public class PuzzleBoardDynamicConfig : BoardConfig
	{
		public int minPieces = 1;
		public int maxPieces = 2;
		public float snappingTresholdMin = 1;
		public float snappingTresholdMax = 1;
		public float screenDiagonale = 1;

		public float snappingTreshhold_BackingField = 1;
		public float snappingTreshold
		{
			get
			{
				EnsureInitialized();
				return snappingTreshhold_BackingField;
			}
		}

		protected override void Init()
		{
			base.Init();
			screenDiagonale = ReaderUtils.ScreenInch();
			float min = 3.5f;
			float max = 14;
			// This maps 3.5 to 14 inches onto 0 to 1, so 8.75 inches gives 0.5; Mathf.Lerp clamps
			// t, so other screens get the min or max.
			float t = (screenDiagonale - min) / (max - min);

			snappingTreshhold_BackingField = Mathf.Lerp(snappingTresholdMin, snappingTresholdMax, t);
		}
	}
}
