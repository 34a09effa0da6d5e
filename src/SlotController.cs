/*
 * A row of result sprites. Reset shows the needed slots with the normal sprite. ShowSlot marks the
 * next slot correct or wrong and advances; calls past the last sprite are ignored.
 */
using UnityEngine;

namespace WelreNia
{
	public class SlotController : TBBase
	{
		public UISprite[] sprites;
		public UIGrid grid;

		public string normalSprite = string.Empty;
		public string correctSprite = string.Empty;
		public string wrongSprite = string.Empty;

		private int currentSlot;

		public void ShowSlot (bool correct)
		{
			if (currentSlot < sprites.Length)
			{
				if (correct)
				{
					sprites[currentSlot].spriteName = correctSprite;
				}
				else
				{
					sprites[currentSlot].spriteName = wrongSprite;
				}
				currentSlot++;
				grid.Reposition();
			}
		}

		public void Reset(int maximumSlots)
		{
			currentSlot = 0;
			for (int i = 0; i < sprites.Length; i ++)
			{
				sprites[i].spriteName = normalSprite;
				// A maximum of 1 hides every slot, and a maximum of 3 shows the first three.
				if (i < maximumSlots && maximumSlots > 1)
				{
					sprites[i].gameObject.SetActive(true);
				}
				else
				{
					sprites[i].gameObject.SetActive(false);
				}
			}
			grid.Reposition();
		}
	}
}
