/*
 * Assigns SpriteName to the sprite, first switching its atlas when one is set; otherwise the
 * current atlas stays.
 */
using UnityEngine;

namespace WelreNia
{
	public class ChangeSpriteCommand : Command
	{
		public UIAtlas atlas;
		public UISprite Sprite;
		public string SpriteName = string.Empty;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			if (atlas)
			{
				Sprite.atlas = atlas;
			}
			Sprite.spriteName = SpriteName;
			Complete(true);
		}
	}
}
