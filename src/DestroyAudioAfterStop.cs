/*
 * Destroys its own object on the first frame its AudioSource isn't playing.
 */
using UnityEngine;

public class DestroyAudioAfterStop : MonoBehaviour {
	void Update ()
	{
	 	if (!GetComponent<AudioSource>().isPlaying)
		{
			DestroyImmediate(gameObject);
		}
	}
}
