using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Loading spinner: shown and turning while something loads.
	/// </summary>
	public class TCActivityIndicator : MonoBehaviour
	{
		// The part that turns; this object when none is set.
		public Transform spinner;
		public float degreesPerSecond = -360f;

		public void StartActivity()
		{
			gameObject.SetActive(true);
		}

		public void StopActivity()
		{
			gameObject.SetActive(false);
		}

		void Update()
		{
			Transform t = spinner != null ? spinner : transform;
			Vector3 euler = t.localEulerAngles;
			euler.z = Mathf.Repeat(euler.z + degreesPerSecond * Time.deltaTime, 360f);
			t.localEulerAngles = euler;
		}
	}
}
