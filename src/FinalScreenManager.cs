/*
 * Fills the results screen once on Start from GameManager's player data, one row per ranked
 * player, and hides the unused rows. With a single player, the position label is hidden and the
 * title and analytics event depend on that player's hit percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class FinalScreenManager : MonoBehaviour {


    public GameObject[] players;
    public Image[] playerPhotos;
    public Image[] playerColors;
    public Text[] playerText;
    public Text[] awnsers;
    public Text[] posText;
    public Text[] points;
    public Text title;

    public void Start() {

        var i = 0;

        // LINQ sorting is stable, so players with equal scores stay in finishOrder order.
        var ranking = GameManager.Instance.players.OrderBy(x => x.finishOrder).OrderByDescending(x => x.score).ToList();    //ordenar

        for (; i < GameManager.Instance.numPlayers; i++) {

            players[i].SetActive(true);

            playerPhotos[i].sprite = GameManager.Instance.characterImages[ranking[i].character];

            playerColors[i].color = GameManager.Instance.characterColors[ranking[i].player];
            // The first-place label stays white so it stands out from the player-colored ones.
            posText[i].color = (i == 0) ? Color.white : GameManager.Instance.characterColors[ranking[i].player];

            // Uses a one-based key: player 0 reads "Player1Name" and falls back to "Jogador 1".
            playerText[i].text = PlayerPrefs.GetString("Player" + (ranking[i].player + 1) + "Name", "Jogador " + (ranking[i].player + 1));
            // D2 pads to two digits, so 5 shows as "05".
            awnsers[i].text = ranking[i].awnsersRight.ToString("D2") + " acertos / " + ranking[i].awnsers.ToString("D2") +" perguntas";
            points[i].text = ranking[i].score + " pontos";
            if (GameManager.Instance.numPlayers == 1) {
                posText[i].gameObject.SetActive(false);
                // Integer division truncates before conversion: 7 right of 9 gives 77. No question
                // answered counts as 0.
                float perf = ranking[i].awnsers == 0 ? 0 : (ranking[i].awnsersRight*100) / ranking[i].awnsers;
                // Under 50 counts as negative, 50 to 79 as positive, and 80 and above as the best
                // result.
                if (perf < 50f) {
                    title.text = "Não foi dessa vez, tome mais cuidado, tente novamente";
                    Analytics.SendEvent(Analytics.DEFAULT_CATEGORY, "resultado", "tela_final_neg");
                } else if (perf < 80f) {
                    title.text = "Você ainda pode melhorar...";
                    Analytics.SendEvent(Analytics.DEFAULT_CATEGORY, "resultado", "tela_final_pos");
                } else {
                    title.text = "Parabéns, você trouxe o trem à estação final!";
                    Analytics.SendEvent(Analytics.DEFAULT_CATEGORY, "resultado", "tela_final_otima");
                }
            } else {
                posText[i].gameObject.SetActive(true);
            }

        }

        // i continues from numPlayers, so only the remaining rows up to the fourth are hidden.
        for (; i < 4; i++) {
            players[i].SetActive(false);
        }


    }

    internal void SetActive(bool active) {
        gameObject.SetActive(active);
    }
    public bool activeSelf {
        get {
            return gameObject.activeSelf;
        }
    }
}
