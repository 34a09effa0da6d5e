using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// The curling page of the page-flip transition. A flip turns curl from 0 (flat) to 1 (turned
	/// over), or back for a backward flip, over duration seconds divided by timeFactor, and at its
	/// end sends OnPageFlip to this object, as the curl animation's event does (PageFlipHelper
	/// passes it on).
	/// </summary>
	public class PageCurl : MonoBehaviour
	{
		public float duration = 1f;
		// Speed of the flip: 0.5 takes twice as long.
		public float timeFactor = 1f;
		// 0 flat, 1 turned over.
		public float curl;

		private bool flipping;
		private float target;

		/// <summary>
		/// Stops any flip and sets the start of one: flat for a forward flip, turned for a backward
		/// one.
		/// </summary>
		public void Reset(bool forward)
		{
			flipping = false;
			curl = forward ? 0f : 1f;
		}

		public void Flip(bool backwards)
		{
			target = backwards ? 0f : 1f;
			flipping = true;
		}

		void Update()
		{
			if (!flipping)
			{
				return;
			}
			curl = Mathf.MoveTowards(curl, target, duration > 0f ? Time.deltaTime * timeFactor / duration : 1f);
			if (curl == target)
			{
				flipping = false;
				SendMessage("OnPageFlip", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
