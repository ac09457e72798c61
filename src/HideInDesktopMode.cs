/*
 * On Awake, shows or hides its object according to showInMobile.
 */
using UnityEngine;

public class HideInDesktopMode : MonoBehaviour {

	public bool showInMobile;

	// Use this for initialization
	void Awake()
	{
		Debug.Log("ACTIVATING " + gameObject.name);
		gameObject.SetActive(showInMobile);
	}
}
