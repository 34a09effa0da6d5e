using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
	/// <summary>
	/// Settings of a page's read-along text panel node, filled by the scene factories and read by
	/// TextbladeModel / TextbladeController when the page is shown.
	/// </summary>
	public class TextbladeConfig : MonoBehaviour
	{
		// Panel height and scene movement as shares of the screen height.
		public float HeightUnit = 0.2f;
		public float SceneMovementUnit;
		// Share of the panel the text fills.
		public float TextFillW = 1f;
		public float TextFillH = 1f;
		public float sceneHeight;
		public AtlasManager atlasManager;

		public bool fontScaling;
		public float textHeight10;
		public float textHeight15;
		public float textHeight20;
		public SceneData.TextBlock[] blockData = new SceneData.TextBlock[0];

		// 0, 1 or 2 for a thin, middle or wide scroll bar.
		public int scrollBarSizeEnum;
		public Color scrollBarColor = Color.black;
		public Color WordHighlightColor = Color.blue;

		// Word highlighting keys of the speech animation and the animation they follow.
		public List<TBKeyFrame> keyFrames = new List<TBKeyFrame>();
		public TBAnimationController animController;
	}
}
