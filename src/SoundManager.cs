/*
 * Plays clips loaded by name from the Resources Audio folder, giving each clip one child object
 * under a root object named Audios, and stops a clip by destroying that object. Looping and
 * one-shot objects are tracked in separate lists, and one-shots also remove themselves once
 * playback ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	private List<GameObject> audioClipLoop;
	private List<GameObject> audioClipShot;
    public GameObject persistentSoundTrackPrefab;

	public void Start()
	{
		// Creates the soundtrack only when none exists, because it survives scene loads and would
		// otherwise be duplicated.
		if (FindObjectOfType<PersistentSoundTrack>() == null)
		{
			GameObject persistentSoundTrack = GameObject.Instantiate(persistentSoundTrackPrefab);
			persistentSoundTrack.name = "PersistentSoundTrack";
		}
	}

	public void Play (string clipName, bool loop = false)
	{
		playSound(Resources.Load("Audio/" + clipName) as AudioClip, loop);
	}

	private void playSound(AudioClip clip, bool loop)
	{
		if (audioClipLoop == null) audioClipLoop = new List<GameObject>();
		if (audioClipShot == null) audioClipShot = new List<GameObject>();

		GameObject audios = GameObject.Find("/Audios");
		if (audios == null)
		{
			audios = new GameObject();
			audios.name = "Audios";
		}
		// A clip that is already present is not restarted; only its loop flag changes, so repeated
		// Play calls don't stack copies.
		if (audios.transform.FindChild(clip.name))
		{
			audios.transform.FindChild(clip.name).GetComponent<AudioSource>().loop = loop;
			return;
		}
		GameObject audio = new GameObject();
		audio.name = clip.name;
		audio.transform.parent = audios.transform;
		audio.AddComponent<AudioSource>();
		audio.GetComponent<AudioSource>().clip = clip;
		audio.GetComponent<AudioSource>().loop = loop;
		// One-shots remove themselves when finished, which leaves destroyed entries in
		// audioClipShot.
		if (!loop) audio.AddComponent<DestroyAudioAfterStop>();
		audio.GetComponent<AudioSource>().Play();
		if (loop) audioClipLoop.Add(audio);
		else audioClipShot.Add(audio);
	}

	public void StopSound(string clipName)
	{
		if (audioClipLoop == null) audioClipLoop = new List<GameObject>();
		if (audioClipShot == null) audioClipShot = new List<GameObject>();
		stopSound(Resources.Load("Audio/" + clipName) as AudioClip);
	}

	private void stopSound(AudioClip clip)
	{
		if (audioClipLoop == null) audioClipLoop = new List<GameObject>();
		if (audioClipShot == null) audioClipShot = new List<GameObject>();

		foreach (GameObject audio in audioClipLoop)
		{
			// Destroyed entries compare equal to null in Unity and are skipped, and only the first
			// matching object is destroyed.
			if (audio != null && audio.name == clip.name)
			{
				DestroyImmediate(audio);
				return;
			}
		}
		foreach (GameObject audio in audioClipShot)
		{
			if (audio != null && audio.name == clip.name)
			{
				DestroyImmediate(audio);
				return;
			}
		}
	}
}
