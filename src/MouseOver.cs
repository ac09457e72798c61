/*
 * While the pointer is over this object's collider, overList objects are shown and exitList hidden
 * each frame; leaving swaps them back.
 */
using UnityEngine;

public class MouseOver : MonoBehaviour {

	public GameObject[] overList;
	public GameObject[] exitList;

	public void OnMouseOver()
	{
		foreach(GameObject go in overList)
		{
			go.SetActive(true);
		}
		foreach(GameObject go in exitList)
		{
			go.SetActive(false);
		}
	}

	public void OnMouseExit()
	{
		foreach(GameObject go in overList)
		{
			go.SetActive(false);
		}
		foreach(GameObject go in exitList)
		{
			go.SetActive(true);
		}
	}

}
