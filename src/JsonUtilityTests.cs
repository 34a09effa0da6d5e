/*
 * Parses jsonString into a test instance with Unity's JsonUtility on the frame after doit is
 * ticked, logs the object and its type, then stores it in mymy.
 */
using UnityEngine;

public class JsonUtilityTests : MonoBehaviour {
	public bool doit = false;
	public test mymy;
	[System.Serializable]
	public class test
	{
		public int atlas = 7;
	}
	
	public string jsonString = string.Empty;
	public int mytest = 6;
	
	void ParseThis()
	{
		object obj = JsonUtility.FromJson(jsonString, typeof(test));
		Debug.Log (obj.ToString());
		Debug.Log (obj.GetType().ToString());
		mymy = (test)obj;
	}
	
	void Update () {
		if (doit)
		{
			doit = false;
			ParseThis();
		}
	}
	
}
