/*
 * Each frame, turns the pin to face the camera manager's current camera around the vertical axis
 * only, and lets other code show, hide or query it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPin : MonoBehaviour {
	public CameraManager cameraManager;
	public TextMesh text;
	// Use this for initialization
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		if(cameraManager.currentCamera != null)
		{
			transform.LookAt(cameraManager.currentCamera.transform);
			Vector3 rotation = transform.eulerAngles;
			// Zeroing pitch and roll keeps the pin upright, so it does not tilt toward a camera
			// above or below it.
			rotation.x = 0;
			rotation.z = 0;
			transform.eulerAngles = rotation;
		}
	}
	
	internal void SetActive(bool active) {
		this.gameObject.SetActive(active);
	}
	public bool activeSelf{get{return this.gameObject.activeSelf;}}
}
