/*
 * Plain data holder for a text block's line, color, middle and sprite.
 */
using UnityEngine;

namespace WelreNia{
public class TextBlock: TBBase {
		public int line = -1;
		public Color originalColor = Color.black;
		public float textBlockMiddle;
		public UISprite sprite;
}
}
