using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Marks UI that follows the device orientation; GlobalUIController switches it off while AR is
	/// active. Nothing reads more than its enabled flag.
	/// </summary>
	public class UIOrientationChanger : MonoBehaviour
	{
	}
}
