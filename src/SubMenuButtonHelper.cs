/*
 * Holds a screenshot texture and a record icon for a submenu button.
 */
using UnityEngine;

namespace WelreNia
{
	public class SubMenuButtonHelper : TBBase 
	{
		public UITexture screenshot;
		public GameObject recordIcon;
	}
}
