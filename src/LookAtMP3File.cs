/*
 * Copies the assigned clip's channel count, sample rate, duration and sample count into
 * inspector-visible fields once at start.
 */
using UnityEngine;

public class LookAtMP3File : MonoBehaviour {
	public AudioClip clip;
	public int channels = 0;
	public int frequency = 0;
	public float length = 0;
	public int samples = 0;
	
	// Use this for initialization
	void Start () {
		channels = clip.channels;
		frequency = clip.frequency;
		length = clip.length;
		samples = clip.samples;
	}
}
