using UnityEngine;

/// <summary>
/// The reset popup that HUDManager.ResetButton opens with the game paused; both answers restore
/// Time.timeScale.
/// </summary>
public class ConfirmationScreenManager : MonoBehaviour
{
	public void ConfirmClick() {
		GameManager.Instance.soundManager.Play("actionFeedback", false);
		Time.timeScale = 1.0f;
		Application.LoadLevel(0);
	}

	public void CancelClick() {
		GameManager.Instance.soundManager.Play("actionFeedback", false);
		Time.timeScale = 1.0f;
		gameObject.SetActive(false);
	}
}
