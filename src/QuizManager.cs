/*
 * Runs the three-choice quiz popup for a train board game. LoadQuiz stores the train and path
 * node, then a coroutine plays the quiz animation's intro, reads "question"+id from the JSON
 * asset, shuffles the alternatives and shows the popup. A click goes to LoadAwnser, which maps the
 * shown slot back to its JSON alternative and plays a success or fail animation before the right
 * or wrong popup. Closing that popup records the result and either moves the train or ends the
 * turn. currentQuiz_, realAwnsers, lastAwnser, pathInfo and currentTrain carry state between these
 * steps, so LoadQuiz must come first, while AdjustLayout resizes the popup to the wrapped text
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// With this attribute Update, and so AdjustLayout, also runs in the editor, so the popup layout
/// follows text edits outside play mode.
/// </summary>
[ExecuteInEditMode]
public class QuizManager : MonoBehaviour
{
    /// <summary>
    /// Read as an object keyed "question&lt;N&gt;", each with "text" and "alternative1" to
    /// "alternative3" objects holding "text", "houses", "response", "reaction", "responseTitle" and
    /// "anim".
    /// </summary>
    public TextAsset          jsonFile;

    public GameObject         quizPopup;
    public GameObject         rightPopup;
    public GameObject         wrongPopup;
    /// <summary>
    /// Indexed by quizId - 1, so quiz ids on path nodes start at 1.
    /// </summary>
    public QuizAnimation[]    quizAnimations;

    [Header("Quiz")]
    public Text               quizText;
    public Text               quizNumber;
    public Text               alternative1Text;
    public Text               alternative2Text;
    public Text               alternative3Text;

    public RectTransform      quizTopRect;
    public RectTransform      quizBottomRect;
    public RectTransform      alternative1Rect;
    public RectTransform      alternative2Rect;
    public RectTransform      alternative3Rect;

    [Header("Right")]
    public Text               rightTitleText;
    public Text               rightResponseText;
    public Text               rightResponseText2;

    [Header("Wrong")]
    public Text               wrongTitleText;
    public Text               wrongResponseText;
    public Text               wrongResponseText2;

    [Header("Quiz Sizes")]
    public float              alternativeTextSize = 59.0f;
    public float              alternativeTextPadding = 33.0f;
    public float              blockDist              = 79.0f;
    public float              diffPerLine            = 30.0f;
    public float              questionMinSize        = 150.0f;
    public float              questionSizePerLine    = 45.0f;
    public float              alternativesMinSize    = -53.0f;
    public float              popupWidth             = 810.0f;

    /// <summary>
    /// Quiz id used to look up the JSON question in every step after the intro.
    /// </summary>
    int currentQuiz_;

    [HideInInspector]
    public int inspectorQuiz;

    /// <summary>
    /// Maps a display slot (index 0 to 2) to its JSON alternative number (1 to 3); LoadAwnser reads
    /// it.
    /// </summary>
    int[] realAwnsers = new int[3];
    /// <summary>
    /// JSON alternative number of the chosen answer, read by both close methods to get its "houses"
    /// value.
    /// </summary>
    int lastAwnser;

    PathInfo pathInfo;
    TrainDriver currentTrain;

    public UnityEngine.UI.Image fade;

    /// <summary>
    /// The fade overlay starts fully transparent black and disabled, so it covers nothing until
    /// FadeAndReturnHouses turns it on.
    /// </summary>
    void Start ()
    {
        Color fadeColor = Color.black;
        fadeColor.a = 0.0f;

        fade.color   = fadeColor;
        fade.enabled = false;
    }
	
	void Update ()
    {
        AdjustLayout();
	}

    public void LoadQuiz(PathInfo pathInfo, TrainDriver train)
    {
        // Resets this player's count of spins since the last quiz; RouletteManager increments it
        // on each spin and steers the roll toward the next quiz house once it exceeds 1.
        GameManager.Instance.lastQuiz[GameManager.Instance.currentPlayer] = 0;
        currentTrain   = train;
        this.pathInfo  = pathInfo;

        // The question text is only filled once the intro animation ends, so the popup must not
        // take answers before the coroutine shows it.
        StartCoroutine(PlayAnimationAndShowQuiz());
    }

    /// <summary>
    /// Shows the alternatives in JSON order without shuffling and without touching realAwnsers or
    /// the animations, so LoadAwnser does not work after this call alone.
    /// </summary>
    public void LoadEditorQuiz(int quiz)
    {
        currentQuiz_ = quiz;

        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);

        quizText.text               = json["text"].Str;
        quizNumber.text             = currentQuiz_ + "";
        alternative1Text.text       = json["alternative1"].Obj["text"].Str;
        alternative2Text.text       = json["alternative2"].Obj["text"].Str;
        alternative3Text.text       = json["alternative3"].Obj["text"].Str;

        AdjustLayout();

        rightPopup.SetActive(false);
        wrongPopup.SetActive(false);
        quizPopup.SetActive(true);
    }

    /// <summary>
    /// Hides the animations before index quiz and shows the rest; i carries over from the first
    /// loop to the second. With quiz 2, indices 0 and 1 are hidden and 2 onward shown; with -1 all
    /// are shown.
    /// </summary>
    public void AdjustQuizVisibility(int quiz)
    {
        int i = 0;

        if (quiz != -1)
        {
            for (; i < quiz; i++)
                quizAnimations[i].gameObject.SetActive(false);
        }

        for (; i < quizAnimations.Length; i++)
            quizAnimations[i].gameObject.SetActive(true);
    }

    public IEnumerator PlayAnimationAndShowQuiz()
    {
        yield return new WaitForSeconds(1f);

        quizAnimations[pathInfo.quizId - 1].animator.Play("Intro");
        quizAnimations[pathInfo.quizId - 1].Toggle(true);

        // This wait lets the state started by Play become current before the loop reads
        // normalizedTime, which reaches 1 when one pass of that state ends.
        yield return new WaitForSeconds(0.5f);

        while (quizAnimations[pathInfo.quizId - 1].animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;

       currentQuiz_ = pathInfo.quizId;

        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);

        quizText.text               = json["text"].Str;
        quizNumber.text             = currentQuiz_ + "";

        realAwnsers = new int[3];
        // Random.Range with int bounds excludes the upper bound, so each draw is 1, 2 or 3.
        realAwnsers[0] = Random.Range(1, 4);

        // Redraws until the value differs from the ones before, so the three slots end up as a
        // permutation of 1, 2, 3. Example: first 2, then 2 is redrawn until 3, and the third slot
        // can only be 1.
        while (true) {
            realAwnsers[1] = Random.Range(1, 4);
            if (realAwnsers[0] != realAwnsers[1])
                break;
        }

        while (true) {
            realAwnsers[2] = Random.Range(1, 4);
            if (realAwnsers[0] != realAwnsers[2] && realAwnsers[1] != realAwnsers[2])
                break;
        }

        // Display slot k shows JSON alternative realAwnsers[k-1], so the on-screen order changes
        // per visit.
        alternative1Text.text = json["alternative" + realAwnsers[0]].Obj["text"].Str;
        alternative2Text.text = json["alternative" + realAwnsers[1]].Obj["text"].Str;
        alternative3Text.text = json["alternative" + realAwnsers[2]].Obj["text"].Str;

        AdjustLayout();

        rightPopup.SetActive(false);
        wrongPopup.SetActive(false);
        quizPopup.SetActive(true);
    }
    public void CloseRightPopup()
    {
        Analytics.SendDefaultEvent ("jog_continuar_perg" + currentQuiz_);
        GameManager.Instance.soundManager.Play("actionFeedback");
        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);

        // The JSON "houses" value plus one; a value of 2 makes the train drive 3 houses in the
        // fast mode.
        int houses = (int)json["alternative" + lastAwnser].Obj["houses"].Number + 1;

        // In the fast mode the train resumes driving at once. The complete mode only scores and ends
        // the turn.
        if (GameManager.Instance.GameMode == GameManager.FastGameMode)
        {
            currentTrain.housesToDrive = houses;
            GameManager.Instance.GiveCurrentPlayerPoints(40);
            GameManager.Instance.GiveCurrentPlayerRightAwnser();
            GameManager.Instance.soundManager.Play("trainLoop", true);
            currentTrain.stop = false;
        }
        else
        {
            GameManager.Instance.GiveCurrentPlayerPoints(40);
            GameManager.Instance.GiveCurrentPlayerRightAwnser();
            GameManager.Instance.TurnEnded();
        }

        // The quiz animation is switched off and its object hidden, so the board no longer shows
        // it after the answer.
        quizAnimations[pathInfo.quizId - 1].Toggle(false);
        quizAnimations[pathInfo.quizId - 1].gameObject.SetActive(false);

        GameManager.Instance.soundManager.StopSound("fireBurning");

        rightPopup.SetActive(false);
    }

    /// <summary>
    /// Any "houses" value of 0 or less reaches this popup, since LoadAwnser counts only positive
    /// values as right.
    /// </summary>
    public void CloseWrongPopup()
    {
        Analytics.SendDefaultEvent ("jog_continuar_perg" + currentQuiz_);
        GameManager.Instance.soundManager.Play("actionFeedback");

        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);

        if (GameManager.Instance.GameMode == GameManager.FastGameMode)
        {
            GameManager.Instance.GiveCurrentPlayerWrongAwnser();

            // Zero houses: the player loses the next turn and extraHouse is set, which
            // WaitForRoulette consumes by adding one to a later roll.
            if (json["alternative" + lastAwnser].Obj["houses"].Number == 0)
            {
                currentTrain.turnSkip = true;
                currentTrain.extraHouse = true;
                GameManager.Instance.TurnEnded();
            }
            else
            {
                // Negative houses: the value is negated and the train moves back that many behind
                // a fade. Example: -2 gives ReturnXHouses(2), and TurnEnded waits for the
                // coroutine.
                currentTrain.housesToDrive = 0;
                currentTrain.lastQuizHouse--;
                StartCoroutine(FadeAndReturnHouses((int)json["alternative" + lastAwnser].Obj["houses"].Number * -1));
            }

        }
        else
        {
            GameManager.Instance.GiveCurrentPlayerWrongAwnser();
            GameManager.Instance.TurnEnded();
        }

        GameManager.Instance.soundManager.StopSound("fireBurning");

        quizAnimations[pathInfo.quizId - 1].Toggle(false);
        quizAnimations[pathInfo.quizId - 1].gameObject.SetActive(false);
        wrongPopup.SetActive(false);
    }

    /// <summary>
    /// The train is moved back only while the screen is fully black. Fade-in adds 0.06 per step,
    /// taking 17 steps to reach 1.02; fade-out removes 0.08, taking 13 steps to drop below 0. Each
    /// step waits at least one frame, so real duration depends on frame rate.
    /// </summary>
    public IEnumerator FadeAndReturnHouses(int houses)
    {
        yield return new WaitForSeconds(1.0f);

        fade.enabled = true;

        Color c = Color.black;
        c.a = 0.0f;

        while(c.a < 1.0f)
        {
            c.a += 0.06f;
            fade.color = c;

            yield return new WaitForSeconds(0.016f);
        }

        currentTrain.ReturnXHouses(houses);
        GameManager.Instance.houseIndicatorManager.UpdateIndicators();

        while(c.a > 0.0f)
        {
            c.a -= 0.08f;
            fade.color = c;

            yield return new WaitForSeconds(0.016f);
        }

        fade.enabled = false;

        GameManager.Instance.TurnEnded();
    }

    /// <summary>
    /// An empty "responseTitle" uses the single text field and hides the title; otherwise the title
    /// and the second text field are shown. In the fast mode "reaction" is appended directly to
    /// "response".
    /// </summary>
    public IEnumerator PlayRightAnimAndShowPopup(int awnser)
    {
        quizAnimations[pathInfo.quizId - 1].animator.Play("Success");
        quizAnimations[pathInfo.quizId - 1].ToggleSuccessObjects(true);

        yield return new WaitForSeconds(0.5f);

        while (quizAnimations[pathInfo.quizId - 1].animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;


        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);
        string title      = json["alternative" + awnser].Obj["responseTitle"].Str;

        if (title == string.Empty) {
            rightResponseText.gameObject.SetActive(true);
            rightResponseText2.gameObject.SetActive(false);
            rightTitleText.gameObject.SetActive(false);
            if (GameManager.Instance.GameMode == GameManager.FastGameMode) {
                rightResponseText.text = json["alternative" + awnser].Obj["response"].Str + json["alternative" + awnser].Obj["reaction"].Str;
            } else {
                rightResponseText.text = json["alternative" + awnser].Obj["response"].Str;
            }

        } else {
            rightResponseText.gameObject.SetActive(false);
            rightResponseText2.gameObject.SetActive(true);
            rightTitleText.gameObject.SetActive(true);
            if (GameManager.Instance.GameMode == GameManager.FastGameMode) {
                rightResponseText2.text = json["alternative" + awnser].Obj["response"].Str + json["alternative" + awnser].Obj["reaction"].Str;
            } else {
                rightResponseText2.text = json["alternative" + awnser].Obj["response"].Str;
            }
            rightTitleText.text = title;
        }

        rightPopup.SetActive(true);
        GameManager.Instance.soundManager.Play("positiveFeedback");
    }

    /// <summary>
    /// Mirrors PlayRightAnimAndShowPopup with the fail animation, the wrong-popup texts and the
    /// negative sound.
    /// </summary>
    public IEnumerator PlayWrongAnimAndShowPopup(int awnser)
    {
        quizAnimations[pathInfo.quizId - 1].animator.Play("Fail");
        quizAnimations[pathInfo.quizId - 1].ToggleFailObjects(true);

        yield return new WaitForSeconds(0.5f);

        while (quizAnimations[pathInfo.quizId - 1].animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;

        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);
        string title      = json["alternative" + awnser].Obj["responseTitle"].Str;

        if (title == string.Empty) {
            wrongResponseText.gameObject.SetActive(true);
            wrongResponseText2.gameObject.SetActive(false);
            wrongTitleText.gameObject.SetActive(false);
            if (GameManager.Instance.GameMode == GameManager.FastGameMode) {
                wrongResponseText.text = json["alternative" + awnser].Obj["response"].Str + json["alternative" + awnser].Obj["reaction"].Str;
            } else {
                wrongResponseText.text = json["alternative" + awnser].Obj["response"].Str;
            }
        } else {
            wrongResponseText.gameObject.SetActive(false);
            wrongResponseText2.gameObject.SetActive(true);
            wrongTitleText.gameObject.SetActive(true);
            if (GameManager.Instance.GameMode == GameManager.FastGameMode) {
                wrongResponseText2.text = json["alternative" + awnser].Obj["response"].Str + json["alternative" + awnser].Obj["reaction"].Str;
            } else {
                wrongResponseText2.text = json["alternative" + awnser].Obj["response"].Str;
            }
            wrongTitleText.text = title;
        }


        wrongPopup.SetActive(true);
        GameManager.Instance.soundManager.Play("negativeFeedback");
    }

    /// <summary>
    /// awnser is the display slot 1 to 3, mapped to the JSON alternative through realAwnsers; a
    /// "houses" value above 0 counts as right.
    /// </summary>
    public void LoadAwnser(int awnser)
    {
        lastAwnser = realAwnsers[awnser - 1];
        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);

        quizPopup.SetActive(false);

        if (json["alternative" + lastAwnser].Obj["houses"].Number > 0)
        {
            StartCoroutine(PlayRightAnimAndShowPopup(lastAwnser));
        }
        else
        {
            StartCoroutine(PlayWrongAnimAndShowPopup(lastAwnser));
        }

    }

    /// <summary>
    /// Takes a JSON alternative number, not a display slot, and returns that alternative's "anim"
    /// value.
    /// </summary>
    public int GetAnimationIndex(int awnser)
    {
        JSONObject json = JSONObject.Parse(jsonFile.text).GetObject("question" + currentQuiz_);
        return (int)json["alternative" + awnser].Obj["anim"].Number;
    }

    /// <summary>
    /// Heights grow with wrapped line counts. A two-line alternative gets 59 + 33 * 1 = 92, and
    /// each next alternative sits at the previous y plus 79 plus 30 per extra line of the one
    /// before. A three-line question makes the top 150 + 45 * 2 = 240 and moves the bottom to y =
    /// -240. With one-line alternatives the bottom is 79 + 177 + 33 - 53 = 236 high. lineCount
    /// comes from the last text generation, so calling this every frame lets the sizes catch up
    /// after new text.
    /// </summary>
    void AdjustLayout()
    {
        alternative1Rect.sizeDelta    = new Vector2(alternative1Rect.sizeDelta.x, alternativeTextSize + alternativeTextPadding * (alternative1Text.cachedTextGenerator.lineCount - 1));
        alternative2Rect.sizeDelta    = new Vector2(alternative2Rect.sizeDelta.x, alternativeTextSize + alternativeTextPadding * (alternative2Text.cachedTextGenerator.lineCount - 1));
        alternative3Rect.sizeDelta    = new Vector2(alternative3Rect.sizeDelta.x, alternativeTextSize + alternativeTextPadding * (alternative3Text.cachedTextGenerator.lineCount - 1));

        alternative2Rect.anchoredPosition = new Vector2(alternative2Rect.anchoredPosition.x, alternative1Rect.anchoredPosition.y + blockDist + diffPerLine * (alternative1Text.cachedTextGenerator.lineCount - 1));
        alternative3Rect.anchoredPosition = new Vector2(alternative3Rect.anchoredPosition.x, alternative2Rect.anchoredPosition.y + blockDist + diffPerLine * (alternative2Text.cachedTextGenerator.lineCount - 1));

        float allAlternativesSize  = alternative1Rect.sizeDelta.y + alternative2Rect.sizeDelta.y + alternative3Rect.sizeDelta.y;
        float diffQuestionSize  = questionSizePerLine * (quizText.cachedTextGenerator.lineCount - 1);

        quizTopRect.sizeDelta    = new Vector2(popupWidth, questionMinSize + diffQuestionSize);
        quizBottomRect.anchoredPosition = new Vector2(0, quizTopRect.sizeDelta.y * -1);
        quizBottomRect.sizeDelta = new Vector2(popupWidth, blockDist + allAlternativesSize + alternativeTextPadding + alternativesMinSize);
    }

    internal void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public bool activeSelf { get { return gameObject.activeSelf; } }
}
