/*
 * Repositions itself, then calls RePosition on each non-null anchor in array order.
 */
using UnityEngine;

namespace WelreNia
{
	public class TCAnchorOrder : TCAnchorBase 
	{
		public TCAnchorBase[] anchors;
		
		public override void RePosition ()
		{
			base.RePosition();
			for (int i = 0; i < this.anchors.Length; i++)
			{
				if (this.anchors[i] != null)
				{
					this.anchors[i].RePosition();
				}
			}
		}
	}
}
