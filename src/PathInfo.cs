/*
 * Path node data: neighbours, house, house number and a quiz id that defaults to -1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathInfo : MonoBehaviour
{
	public GameObject prev;
	public GameObject next;
	public GameObject house;
	public int houseNumber;
	public int quizId = -1;

	[HideInInspector]
	public Color gizmoColor;
}
