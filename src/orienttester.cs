using UnityEngine;

public class orienttester : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("Start has orient " + Screen.orientation);
		// Assigning the current orientation back, to see what Start reports next to the per-frame
		// log.
		Screen.orientation = Screen.orientation;
	}


	// Update is called once per frame
	void Update () {
		// Logs every frame to follow when the orientation changes.
		Debug.Log(Time.frameCount + " has orient " + Screen.orientation);
	}
}
