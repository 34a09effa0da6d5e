/*
 * A menu entry whose click flips its selection before the base click handling runs.
 */
using UnityEngine;

namespace TBNativeMenu 
{
	public class TBNativeMenuToggleEntry : TBNativeMenuEntry 
	{
		public TBNativeMenuToggleEntry()
		{
		}

		public override void OnClicked()
		{
			if (selected)
			{
				UnSelect();
			}
			else
			{
				Select();
			}
			base.OnClicked();
		}
	}
}
