/*
 * Marks the root of one waypoint path, with its first node and hidden first and last values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathManager : MonoBehaviour
{
	public GameObject firstPath;
	[HideInInspector]
	public int first;
	[HideInInspector]
	public int last;

	void OnDrawGizmosSelected() {
		if (first == 0) {
			return;
		}
	}

	private bool IsSelected(GameObject obj) {
		return false;
	}
}
