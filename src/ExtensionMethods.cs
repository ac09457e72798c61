/*
 * Transform helpers: reset to world origin with identity local rotation and unit scale, and find a
 * child's index among direct children.
 */
using UnityEngine;

public static class ExtensionMethods
{
	public static void ResetTransformation(this Transform trans)
	{
		trans.position = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = new Vector3(1, 1, 1);
	}
	
	public static int GetChildIndex(this Transform trans, Transform child)
	{
		int childIndex = 0;
		foreach(Transform t in trans)
		{
			if(t == child)
				return childIndex;
			
			childIndex++;
		}
		// -1 means the child is not a direct child.
		return -1;
	}
}
