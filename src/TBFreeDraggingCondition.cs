using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour, not Condition, so combining conditions do not find it.
/// </summary>
public class TBFreeDraggingCondition : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
