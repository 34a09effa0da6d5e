/*
 * Forwards OnPageFlip to the PageFlipController found on this object or one of its parents.
 */
using UnityEngine;

namespace WelreNia
{
	public class PageFlipHelper : TBBase
	{
		public void OnPageFlip()
		{
			PageFlipController controller = myTransform.GetComponentInParent<PageFlipController>();
			controller.OnPageFlip();
		}
	}
}
