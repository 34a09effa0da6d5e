/*
 * Holds a top-level menu's index and title.
 */
using UnityEngine;

namespace TBNativeMenu {
	public class TBNativeTopMenu : MonoBehaviour {
		public int index;
		public string menuTitle = string.Empty;

		public TBNativeTopMenu()
		{
		}
	}
}
