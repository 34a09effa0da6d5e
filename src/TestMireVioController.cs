using UnityEngine;

public class TestMireVioController : MonoBehaviour {
	public MireVioController controller;
	public string bookPath;
	public bool loadit;
	// Update is called once per frame
	void Update () {
		// The flag is cleared first so the book opens once per tick in the Inspector.
		if (loadit)
		{
			loadit = false;
			controller.OpenCymevex(bookPath);
		}
	}
}
