/*
 * Animates a locomotive's wheels. Each frame the left and right wheels ease toward a target
 * half-spacing on local x, and front and rear wheels ease toward opposite yaw targets. Trigger
 * colliders set those targets from symbols in their object names, so the track pieces drive the
 * wheel pose.
 */
using UnityEngine;


public class Locomotive : MonoBehaviour {
	
	public Transform FLWheel;
	public Transform FRWheel;
	public Transform BLWheel;
	public Transform BRWheel;
	private Vector3 FLVec;
	private Vector3 FRVec;
	private Vector3 BLVec;
	private Vector3 BRVec;
	/// <summary>
	/// Current half-distance of each wheel from centre on local x; lerpWheelDist is its target.
	/// </summary>
	private float wheelDist = 0.45f;
	private float lerpWheelDist = 0.45f;

	public Quaternion frontWheelRotation = Quaternion.Euler (0, 0, 0);
	public Quaternion rearWheelRotation = Quaternion.Euler (0, 0, 0);
	public float q = 20;
	
	public void Start()
	{
		// Only x is driven later; y and z keep the authored positions, and rear wheels are
		// optional.
		FLVec = new Vector3(-wheelDist, FLWheel.transform.localPosition.y, FLWheel.transform.localPosition.z);
		FRVec = new Vector3(wheelDist, FRWheel.transform.localPosition.y, FRWheel.transform.localPosition.z);
		if(BLWheel != null){
			BLVec = new Vector3(-wheelDist, BLWheel.transform.localPosition.y, BLWheel.transform.localPosition.z);
		}
		if(BRWheel != null){
			BRVec = new Vector3(wheelDist, BRWheel.transform.localPosition.y, BRWheel.transform.localPosition.z);
		}
	}
	
	public void Update(){
		// Moves 5% of the remaining gap per frame: from 0.45 toward 0.65 the first step gives
		// 0.46.
		wheelDist = Mathf.Lerp (wheelDist, lerpWheelDist, 0.05f);
		FLVec.x = -wheelDist;
		FRVec.x = wheelDist;
		FLWheel.transform.localPosition = FLVec;
		FRWheel.transform.localPosition = FRVec;
		
		// Eases 1% per frame toward targets set by OnTriggerEnter.
		FLWheel.transform.localRotation = Quaternion.Lerp (FLWheel.transform.localRotation, frontWheelRotation, 0.01f);
		FRWheel.transform.localRotation = Quaternion.Lerp (FRWheel.transform.localRotation, frontWheelRotation, 0.01f);
		
		if(BLWheel != null){	
			BLVec.x = -wheelDist;
			BLWheel.transform.localPosition = BLVec;
			BLWheel.transform.localRotation = Quaternion.Lerp (BLWheel.transform.localRotation, rearWheelRotation, 0.01f);
		}
		if(BRWheel != null){
			BRVec.x = wheelDist;
			BRWheel.transform.localPosition = BRVec;
			BRWheel.transform.localRotation = Quaternion.Lerp (BRWheel.transform.localRotation, rearWheelRotation, 0.01f);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// Longer runs are tested first because Contains("+") also matches "++++"; four plus signs
		// widen to 0.65, one to 0.5, and minus runs narrow from 0.4 to 0.2.
		if(other.gameObject.name.Contains ("++++") )
		{
			lerpWheelDist = 0.65f;
		}
		else if(other.gameObject.name.Contains ("+++") )
		{
			lerpWheelDist = 0.6f;
		}
		else if(other.gameObject.name.Contains ("++") )
		{
			lerpWheelDist = 0.55f;
		}
		else if(other.gameObject.name.Contains ("+") )
		{
			lerpWheelDist = 0.5f;
		}
		else if(other.gameObject.name.Contains ("-----") )
		{
			lerpWheelDist = 0.2f;
		}
		else if(other.gameObject.name.Contains ("----") )
		{
			lerpWheelDist = 0.25f;
		}
		else if(other.gameObject.name.Contains ("---") )
		{
			lerpWheelDist = 0.3f;
		}
		else if(other.gameObject.name.Contains ("--") )
		{
			lerpWheelDist = 0.35f;
		}
		else if(other.gameObject.name.Contains ("-") )
		{
			lerpWheelDist = 0.4f;
		}


		// Writes the quaternions' y component directly, front and rear opposite; "l" runs give
		// positive front yaw, "r" runs negative, longer runs steeper.
		if(other.gameObject.name.Contains ("llll") )
		{
			frontWheelRotation.y = 0.1f;
			rearWheelRotation.y = -0.1f;
		}
		else if(other.gameObject.name.Contains ("lll") )
		{
			frontWheelRotation.y = 0.07f;
			rearWheelRotation.y = -0.07f;
		}
		else if(other.gameObject.name.Contains ("ll") )
		{
			frontWheelRotation.y = 0.05f;
			rearWheelRotation.y = -0.05f;
		}
		else if(other.gameObject.name.Contains ("l") )
		{
			frontWheelRotation.y = 0.03f;
			rearWheelRotation.y = -0.03f;
		}
		else if(other.gameObject.name.Contains ("rrrr") )
		{
			frontWheelRotation.y = -0.1f;
			rearWheelRotation.y = 0.1f;
		}
		else if(other.gameObject.name.Contains ("rrr") )
		{
			frontWheelRotation.y = -0.07f;
			rearWheelRotation.y = 0.07f;
		}
		else if(other.gameObject.name.Contains ("rr") )
		{
			frontWheelRotation.y = -0.05f;
			rearWheelRotation.y = 0.05f;
		}
		else if(other.gameObject.name.Contains ("r") )
		{
			frontWheelRotation.y = -0.03f;
			rearWheelRotation.y = 0.03f;
		}
		
		// A name containing 0 resets spacing and both yaws to neutral, overriding any match above.
		if(other.gameObject.name.Contains ("0") )
		{
			lerpWheelDist = 0.45f;
			frontWheelRotation.y = 0f;
			rearWheelRotation.y = 0f;
		}
	}

}
