using System.Collections.Generic;
using UnityEngine;

public class HouseIndicatorManager : MonoBehaviour
{
	internal List<HouseIndicator> indicators;

	// Awake runs before any Start, so the list is there whichever indicator registers first.
	private void Awake() {
		indicators = new List<HouseIndicator>();
	}

	public void UpdateIndicators() {
		foreach (HouseIndicator indicator in indicators) {
			// At most the indicators matching the active train's current house stay visible.
			if (indicator.houseNumber == GameManager.Instance.activeTrain.currentHouse) {
				indicator.SetActive(true);
			} else {
				indicator.SetActive(false);
			}
		}
	}
}
