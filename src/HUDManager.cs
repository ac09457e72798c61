/*
 * Draws the per-player score panel and keeps the audio and fullscreen icons in step with the real
 * settings. The game manager calls SetPlayerActive at each turn change and UpdateHUD after score
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour
{
	public GameObject[] indicatorObjects;
	public Text[] playerPoints;
	public Image[] colors;
	public RectTransform[] top;
	public Image[] avatars;
	public Text[] names;
	public GameObject[] bars;
	public Color activeTextColor;
	public Color inativeTextColor;
	public GameObject audioOnIcon;
	public GameObject audioOffIcon;
	public GameObject fullScreenOnIcon;
	public GameObject fullScreenOffIcon;
	public GameObject playersIndicator;
	public ConfirmationScreenManager resetPopup;

	/// <summary>
	/// A position in the players list, not a player number; SetPlayerActive converts between the
	/// two.
	/// </summary>
	private int currentPlayer = 0;

	public void Start() {
		// Depends on the game manager's Awake having already built the player list.
		UpdateHUD();
	}

	public void SetPlayerActive(int player) {
		currentPlayer = GameManager.Instance.GetPlayerIndex(player);
		UpdateHUD();
	}

	public void Update() {
		if (AudioListener.volume == 1.0f) {
			audioOnIcon.SetActive(true);
			audioOffIcon.SetActive(false);
		} else {
			audioOnIcon.SetActive(false);
			audioOffIcon.SetActive(true);
		}

		// The fullscreen icons are optional, and both are expected to be set whenever the off icon
		// is.
		if (fullScreenOffIcon != null) {
			if (Screen.fullScreen) {
				fullScreenOnIcon.SetActive(true);
				fullScreenOffIcon.SetActive(false);
			} else {
				fullScreenOnIcon.SetActive(false);
				fullScreenOffIcon.SetActive(true);
			}
		}
	}

	public void UpdateHUD() {
		int count = GameManager.Instance.players.Count;

		for (int i = 0; i < count; i++) {
			Player player = GameManager.Instance.players[i];
			playerPoints[i].text = GameManager.Instance.players[i].score.ToString();

			// The active slot gets a tall 80x90 header, its bar and a visible avatar; the other
			// slots collapse to 80x23 with the avatar hidden. Colors follow the slot, not the
			// character.
			if (currentPlayer == i) {
				top[i].sizeDelta = new Vector2(80, 90);
				bars[i].SetActive(true);
				playerPoints[i].color = activeTextColor;
				avatars[i].sprite = GameManager.Instance.characterImages[player.character];
				colors[i].color = GameManager.Instance.characterColors[i];
				avatars[i].enabled = true;
			} else {
				top[i].sizeDelta = new Vector2(80, 23);
				bars[i].SetActive(false);
				playerPoints[i].color = inativeTextColor;
				avatars[i].sprite = GameManager.Instance.characterImages[player.character];
				colors[i].color = GameManager.Instance.characterColors[i];
				avatars[i].enabled = false;
			}

			names[i].text = PlayerPrefs.GetString("Player" + (i + 1) + "Name", "Jogador " + (i + 1));
		}

		// The panel has four slots, and those past the player count are hidden.
		for (int i = count; i < 4; i++) {
			indicatorObjects[i].SetActive(false);
		}

	}

	public void ResetButton() {
		Analytics.SendDefaultEvent("jog_reiniciar");
		GameManager.Instance.soundManager.Play("actionFeedback", false);
		GameManager.Instance.soundManager.StopSound("trainLoop");
		resetPopup.gameObject.SetActive(true);
		// Pausing scaled time also stalls WaitForSeconds coroutines, such as the turn fade, while
		// the confirmation is shown.
		Time.timeScale = 0.0f;
	}
}
