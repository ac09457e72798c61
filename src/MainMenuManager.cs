/*
 * Leads from the welcome panel through mode and player selection to loading the game scene, saving
 * each choice to PlayerPrefs for GameManager. Each of the four player slots holds a box index,
 * where 0 is empty and any other value indexes playerSprites. The up and down buttons cycle that
 * index while keeping slot 0 filled and the filled slots contiguous, so the player count can be
 * read off them at start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MainMenuManager : MonoBehaviour
{
	private static MainMenuManager instance;

	public GameObject welcome;
	public GameObject modeSelect;
	public GameObject playerSelect;
	public GameObject loading;

	public Image[] playerPhotos;
	public Image[] playerColors;
	public Sprite[] playerSprites;
	public GameObject[] playerDisables;
	public Color[] colors;

	public Texture2D cursorDefault;
	public Texture2D cursorMouseOver;

	public Text[] playerNames;
	public InputField[] inputFields;
	public SoundManager soundManager;

	/// <summary>
	/// Slot 0 starts on the first character and the other slots empty; the back button restores
	/// this.
	/// </summary>
	private int[] playerBoxIndex = { 1, 0, 0, 0 };

	public static MainMenuManager Instance {
		get { return instance; }
	}

	public void Awake() {
		instance = this;
	}

	private void Start() {
		welcome.SetActive(true);
		modeSelect.SetActive(false);
		playerSelect.SetActive(false);
		loading.SetActive(false);
	}

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Analytics.SendDefaultEvent("btnVoltar_sair_jogo");
			soundManager.Play("actionFeedback", false);
			Application.Quit();
		}
	}

	public void OnBtnBeginClick() {
		Analytics.SendDefaultEvent("embarcar");
		soundManager.Play("actionFeedback", false);
		welcome.SetActive(false);
		modeSelect.SetActive(true);
	}

	public void OnBtnSelectionBackClick() {
		Analytics.SendDefaultEvent("voltar_passageiros");
		soundManager.Play("actionFeedback", false);
		modeSelect.SetActive(true);
		playerSelect.SetActive(false);
		for (int i = 0; i < 4; i++) {
			playerBoxIndex[i] = i == 0 ? 1 : 0;
			UpdatePhotoAndColor(i);
		}
	}

	public void OnBtnMode1Click() {
		Analytics.SendDefaultEvent("comecar_carga");
		soundManager.Play("actionFeedback", false);
		// Read later through GameManager.GameMode. This button picks the complete mode, and the
		// other button picks the fast mode.
		PlayerPrefs.SetInt("GameMode", GameManager.CompleteGameMode);
		modeSelect.SetActive(false);
		for (int i = 0; i < 4; i++) {
			UpdatePhotoAndColor(i);
		}
		playerSelect.SetActive(true);
	}

	public void OnBtnMode2Click() {
		Analytics.SendDefaultEvent("comecar_passageiros");
		soundManager.Play("actionFeedback", false);
		PlayerPrefs.SetInt("GameMode", GameManager.FastGameMode);
		modeSelect.SetActive(false);
		for (int i = 0; i < 4; i++) {
			UpdatePhotoAndColor(i);
		}
		playerSelect.SetActive(true);
	}

	public void OnBtnChangePlayerUpClick(int index) {
		if (index == 0 || playerBoxIndex[index - 1] != 0) {//Estrutura completa? Apenas avança se a estrutura é completada
			soundManager.Play("scrollOption", false);
			playerBoxIndex[index]--;
			if (playerBoxIndex[index] < 0) {
				playerBoxIndex[index] = playerSprites.Length - 1;
			}
			// Landing on empty is refused for slot 0, or when the next slot is filled, and the
			// index jumps to the last sprite instead: with 5 sprites, slot 0 stepping down from 1
			// ends on 4.
			if (playerBoxIndex[index] == 0) {
				if (index == 0 || (index != 3 && playerBoxIndex[index + 1] != 0)) {//Player 1, inicia estrutura ou quando próximo player já existe ?
					playerBoxIndex[index] = playerSprites.Length - 1;
				}
			}
			inputFields[index].interactable = !(playerBoxIndex[index] == 0);
			UpdatePhotoAndColor(index);
		}
	}

	public void OnBtnChangePlayerDownClick(int index) {
		if (index == 0 || playerBoxIndex[index - 1] != 0) {//Estrutura completa? Apenas avança se a estrutura é completada
			soundManager.Play("scrollOption", false);
			playerBoxIndex[index]++;
			if (playerBoxIndex[index] >= playerSprites.Length) {
				// Past the last sprite, slots 0 to 2 wrap to 1 when they must stay filled and
				// otherwise wrap to empty; slot 3 always wraps to empty. With 5 sprites and slot 2
				// empty, slot 1 stepping up from 4 becomes 0.
				playerBoxIndex[index] = (index != 3 && (playerBoxIndex[index + 1] != 0 || index == 0)) ? 1 : 0;
			}
			inputFields[index].interactable = !(playerBoxIndex[index] == 0);
			UpdatePhotoAndColor(index);
		}
	}

	private void UpdatePhotoAndColor(int index) {
		if (playerBoxIndex[index] == 0) {
			if (index != 0) {
				// playerDisables has one entry per slot after the first. colors[0] marks an empty
				// slot, and colors[index + 1] a filled one.
				playerDisables[index - 1].SetActive(true);
			}
			playerPhotos[index].sprite = null;
			playerColors[index].color = colors[0];
		} else {
			if (index != 0) {
				playerDisables[index - 1].SetActive(false);
			}
			playerPhotos[index].sprite = playerSprites[playerBoxIndex[index]];
			playerColors[index].color = colors[index + 1];
		}
	}

	public void OnBtnStartGameClick() {
		Analytics.SendDefaultEvent("iniciar");
		soundManager.Play("actionFeedback", false);
		playerSelect.SetActive(false);
		loading.SetActive(true);

		//Quantidade de jogadores
		int n = 1;
		// Counts slot 0 plus every filled later slot: boxes {2, 3, 0, 0} give 2 players.
		for (int i = 1; i < 4; i++) {
			if (playerBoxIndex[i] != 0) {
				n++;
			}
		}
		PlayerPrefs.SetInt("Players", n);

		for (int i = 0; i < 4; i++) {
			// Stores the raw box index, and GameManager subtracts 1 from it to get the character.
			PlayerPrefs.SetInt("Player" + (i + 1), playerBoxIndex[i]);
		}

		for (int i = 0; i < 4; i++) {
			// A blank name gets a numbered default, and only typed names send an analytics event.
			if (playerNames[i].text == string.Empty) {
				PlayerPrefs.SetString("Player" + (i + 1) + "Name", "Jogador " + (i + 1));
			} else {
				Analytics.SendDefaultEvent("jogador_" + (i + 1));
				PlayerPrefs.SetString("Player" + (i + 1) + "Name", playerNames[i].text);
			}
		}

		StartCoroutine(Loading());
	}

	IEnumerator Loading() {
		// The short wait lets the loading panel be drawn before the scene load begins.
		yield return new WaitForSeconds(.1f);
		Application.LoadLevel("CubeTrain");
	}

	public void SetHandCursor() {
		Cursor.SetCursor(cursorMouseOver, Vector2.zero, CursorMode.Auto);
	}

	public void SetNormalCursor() {
		Cursor.SetCursor(cursorDefault, Vector2.zero, CursorMode.Auto);
	}
}
