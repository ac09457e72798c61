/*
 * Shows the popup for a house with nothing on it and, when closed, hands the turn on through the
 * game manager.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class EmptyHousePopupManager : MonoBehaviour
{

	public GameObject emptyHousePopup;
	public Image fade;

	// Use this for initialization
	void Start()
	{
		// The overlay starts as fully transparent black and disabled, in edit mode as well as in
		// play.
		Color color = Color.black;
		color.a = 0.0f;
		fade.color = color;
		fade.enabled = false;
	}

	public void ShowPopup() {
		emptyHousePopup.SetActive(true);
	}

	public void ClosePopup() {
		Analytics.SendDefaultEvent("jog_continuar_casa_vazia");
		GameManager.Instance.soundManager.Play("actionFeedback", false);
		GameManager.Instance.TurnEnded();
		emptyHousePopup.SetActive(false);
	}
}
