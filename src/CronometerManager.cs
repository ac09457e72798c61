using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The progress bar: the active train's share of the route, from 0 to 1, which TrainDriver and
/// GameManager write.
/// </summary>
public class CronometerManager : MonoBehaviour
{
	public float progress;
	public Image bar;

	public void Update() {
		bar.fillAmount = progress;
	}
}
