/*
 * Plays a named clip once through the game manager's shared sound manager.
 */
using UnityEngine;

public class DioramaSoundManager : MonoBehaviour {

	public void PlaySound(string clipName) {
		GameManager.Instance.soundManager.Play(clipName, false);
	}
}
