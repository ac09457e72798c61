/*
 * Runs the roulette that decides how far the train drives. Show pops the roulette in, or in the
 * complete mode skips it and releases the train at once. RouletteButtonClick picks a 1 to 6
 * number, steering it to the next quiz house after enough spins, and starts the spin animation and
 * WaitForRoulette. That coroutine follows the Animator states, then hands the number to the train
 * and pops the roulette out. EnableClick re-arms the button for the next turn, and lastNumber
 * links the click to the coroutine and LastRandNumber.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Boomlagoon.JSON;

public class RouletteManager : MonoBehaviour
{
    public Button      button;
    public Text        playerText;
    public Text        playerText2;
    public Image       arrow;
    public GameObject  over;

    public Sprite[]    arrowSprites;
    public TrainDriver train;

    int lastNumber;

    public bool isVisible;

    public void Show()
    {
        // The complete mode shows no roulette. The train gets a very large house count and starts
        // driving at once.
        if (GameManager.Instance.GameMode == GameManager.CompleteGameMode) {
            train.stop = false;
            train.housesToDrive = 3000;
            gameObject.SetActive(false);
            GameManager.Instance.soundManager.Play("trainLoop", true);
        } else {
            GetComponent<Animator>().Play("PopIn");
            button.gameObject.SetActive(true);
            isVisible = true;
        }

        // Player names come from PlayerPrefs key "Player<n>Name" with a 1-based n, falling back to
        // "Jogador <n>"; playerText2 mirrors the same string.
        playerText.text = PlayerPrefs.GetString("Player" + (GameManager.Instance.currentPlayer + 1) + "Name", "Jogador " + (GameManager.Instance.currentPlayer + 1)) + " gire a roleta";
        playerText2.text = playerText.text;
    }

    public void RouletteButtonClick()
    {
        GameManager.Instance.soundManager.Play("actionFeedback");

        // Integer Random.Range excludes 7, so the roll is 1 to 6.
        lastNumber = Random.Range(1, 7);

        int turns  = GameManager.Instance.lastQuiz[GameManager.Instance.currentPlayer];

        Debug.Log("Player " + GameManager.Instance.currentPlayer + " último quiz foi a " + turns + " jogadas.");

        // From the third spin after a quiz the roll is replaced by the distance to the next quiz.
        // The walk counts house nodes before the first node with quizId above 0, and the starting
        // 1 covers the quiz node itself. Two plain houses then a quiz give 3; a waypoint without
        // PathInfo gives 1.
        if (turns > 1)
        {
            GameObject waypoint = GameManager.Instance.activeTrain.GetCurrentWaypoint().gameObject;

            int house = 1;

            if(waypoint.GetComponent<PathInfo>() != null)
            {
                PathInfo p = waypoint.GetComponent<PathInfo>();

                while (p.next != null)
                {
                    if (p.next.GetComponent<PathInfo>().quizId > 0)
                        break;

                    if(p.next.GetComponent<PathInfo>().house != null)
                        house++;

                    p = p.next.GetComponent<PathInfo>();
                };
            }

            Debug.Log("Proxima Casa de quiz = " + house);

            // Distances of 7 or more keep the random roll, since the roulette shows only 1 to 6.
            if (house < 7)
                lastNumber = house;

            Debug.Log("Numero escolhido = " + lastNumber);
        }

        // Incremented after the check, so the first two spins after LoadQuiz reset it read 0 and 1
        // and stay random.
        GameManager.Instance.lastQuiz[GameManager.Instance.currentPlayer]++;

        GetComponent<Animator>().Play("StartSpinning");
        // The "Number<n>" trigger picks the spin ending that WaitForRoulette later waits on.
        GetComponent<Animator>().SetTrigger("Number" + lastNumber);

        playerText.text = PlayerPrefs.GetString("Player" + (GameManager.Instance.currentPlayer + 1) + "Name", "Jogador " + (GameManager.Instance.currentPlayer + 1));
        playerText2.text = playerText.text;

        arrow.sprite = arrowSprites[0];
        button.gameObject.SetActive(false);
        over.gameObject.SetActive(false);

        StartCoroutine(WaitForRoulette());
    }

    public void EnableClick()
    {
        playerText.text = PlayerPrefs.GetString("Player" + (GameManager.Instance.currentPlayer + 1) + "Name", "Jogador " + (GameManager.Instance.currentPlayer + 1)) + " gire a roleta";
        playerText2.text = playerText.text;

        button.gameObject.SetActive(true);
        button.enabled = true;

        isVisible = true;
    }

    /// <summary>
    /// Waits while the Animator is in "StartSpinning", changes the arrow sprite, then waits through
    /// the "Number&lt;n&gt;" state. Only then does it release the train with lastNumber houses,
    /// plus one if a zero-house wrong answer set extraHouse. The button component is re-enabled two
    /// seconds after the pop-out, but its object stays hidden until EnableClick.
    /// </summary>
    IEnumerator WaitForRoulette()
    {
        yield return new WaitForSeconds(2.0f);

        while (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("StartSpinning"))
            yield return null;

        arrow.sprite = arrowSprites[1];

        while (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("StartSpinning")
          || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Number" + lastNumber))
            yield return null;

        yield return new WaitForSeconds(1.0f);

        train.stop = false;
        train.housesToDrive = lastNumber;

        if (train.extraHouse)
        {
            train.extraHouse = false;
            train.housesToDrive++;
        }

        GameManager.Instance.soundManager.Play("trainLoop", true);

        GetComponent<Animator>().Play("PopOut");

        isVisible = false;

        yield return new WaitForSeconds(2.0f);

        button.enabled = true;
        arrow.sprite = arrowSprites[0];
    }

    public int LastRandNumber { get { return lastNumber; } }

    internal void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public bool activeSelf { get { return gameObject.activeSelf; } }
}
