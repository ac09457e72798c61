/*
 * Groups the three waypoint paths and maps a flat waypoint index onto one of them.
 */
using UnityEngine;

public class PathGroupManager : MonoBehaviour
{
	public PathManager path1;
	public PathManager path2;
	public PathManager path3;
	[HideInInspector]
	public int first;
	[HideInInspector]
	public int last;

	private void Start() {
	}

	private void Update() {

	}

	public Transform GetWaypointTransform(int index) {

		// Each path owns a block of 1000 indices: 1005 is child 5 of path2, and 2003 is child 3 of
		// path3.
		if (index < 1000) {
			return path1.transform.GetChild(index);
		} else if (index < 2000) {
			return path2.transform.GetChild(index - 1000);
		}
		return path3.transform.GetChild(index - 2000);
	}

	void OnDrawGizmosSelected() {}
}
