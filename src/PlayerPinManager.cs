/*
 * Fills the pin labels with each player's character image, slot color and saved name; GameManager
 * calls it once after the trains exist and moves the pins itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerPinManager : MonoBehaviour
{
	public PlayerPin[] pins;
	public Image[] playerImages;
	public Image[] colors;
	public Text[] names;

	public void SetImages() {
		List<Player> players = GameManager.Instance.players;
		for (int i = 0; i < players.Count; i++) {
			playerImages[i].sprite = GameManager.Instance.characterImages[players[i].character];
			colors[i].color = GameManager.Instance.characterColors[i];
			names[i].text = PlayerPrefs.GetString("Player" + (i + 1) + "Name", "Jogador " + (i + 1));
		}
	}
}
