/*
 * Each physics step, turns the object toward a target and/or moves it to the target's position
 * plus a fixed offset. SetActive and activeSelf pass through to the GameObject's active state.
 */
using UnityEngine;

public class CameraInfo : MonoBehaviour {
	public bool lookAt;
	public bool follow;
	public bool followRotation;
    [HideInInspector]
	public Transform lookAtObject;
    public Vector3 followPos;
    public Vector3 followEuler;
    public Vector2 activeBetween = Vector2.zero;

    public void Awake() {
    }

    void FixedUpdate () {
	
		if(lookAt){
			transform.LookAt(lookAtObject);
		}

		if(follow && lookAtObject != null){

			Vector3 newPos = lookAtObject.transform.position;
			newPos += followPos;
			transform.position =  newPos;

            // LookAt has already set the rotation, so rotation is overwritten only when lookAt is
            // off.
            if (!lookAt){
			    if(followRotation){
				    transform.eulerAngles = lookAtObject.transform.eulerAngles;
			    }else{
				    transform.eulerAngles = followEuler;
			    }
		    }
		}
	
	}

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    public bool activeSelf {
        get {
            return gameObject.activeSelf;
        }
    }
}
