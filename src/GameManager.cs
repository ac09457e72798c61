/*
 * Runs a board game in which each player drives a train along waypoint paths. Awake builds the
 * player list from saved preferences, and Start waits for the intro animation, then spawns one
 * hidden train per player and shows the first. A turn ends through TurnEnded, which fades to
 * black, moves to the next player able to play, points the HUD, roulette, quiz and indicators at
 * that player's train and fades back, or shows the final screen once nobody can play. Update
 * positions the player pins every frame once started is set. Other scripts reach this object
 * through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{

	private static GameManager instance;

	[HideInInspector]
	public int finishOrderCounter;

	[HideInInspector]
	public int numPlayers = 4;

	public GameObject trainPrefab;
	public GameObject train2Prefab;
	public PathGroupManager pathGroupManager;
	public PlayerPinManager playerPinManager;
	public HouseIndicatorManager houseIndicatorManager;
	public CameraManager cameraManager;

	[HideInInspector]
	public QuizManager quizManager;
	[HideInInspector]
	public RouletteManager rouletteManager;
	[HideInInspector]
	public HUDManager hudManager;
	[HideInInspector]
	public FinalScreenManager finalScreenManager;
	public CronometerManager cronometerManager;
	public SoundManager soundManager;
	public EmptyHousePopupManager emptyHousePopupManager;
	public Animator introAnimator;

	[HideInInspector]
	public int currentPlayer = 0;
	[HideInInspector]
	public TrainDriver[] trains;

	public TrainDriver activeTrain;

	public Image fade;
	private bool allEnded = true;

	public Sprite[] characterImages;
	public Color[] characterColors;
	public List<Player> players;

	[HideInInspector]
	public int[] lastQuiz = new int[4];

	public GameObject questionObjects;

	private static string SHARE_URL = "http://railgame.example/game/default.aspx";
	private static string SHARE_SHORT_URL = "http://railgame.example/s";
	private static string SHARE_TEXT = "Eu testei meus conhecimentos e encarei o desafio do jogo da Ferrovia. E você, está preparado?";


	/// <summary>
	/// Reads the saved mode lazily and defaults to the complete mode. A value of 0 means not loaded
	/// yet, and since both modes are nonzero the first read is cached.
	/// </summary>
	public int GameMode {
		get {
			if (gameMode == 0) {
				gameMode = PlayerPrefs.GetInt("GameMode", CompleteGameMode);
			}
			return gameMode;
		}
	}
	private int gameMode;

	public static int FastGameMode = 1;
	public static int CompleteGameMode = 2;

	public Texture2D cursorDefault;
	public Texture2D cursorMouseOver;

	public static GameManager Instance {
		get { return instance; }
	}

	public bool started = false;
	public bool jumpIntro = false;
	public bool testQuizMode = false;

	private bool isFading = false;

	public void Awake() {
		instance = this;

		players = new List<Player>();

		numPlayers = PlayerPrefs.GetInt("Players", 4);
		for (int i = 0; i < numPlayers; i++) {
			// The saved per-slot value is the menu's box index, where 0 is an empty slot, so
			// character is that value minus one: a saved 3 gives character 2, and a missing key
			// gives 0.
			players.Add(new Player() {
				player = i,
				character = PlayerPrefs.GetInt("Player" + (i + 1), 1) - 1
			});
		}

		Debug.Log(GameManager.SHARE_SHORT_URL + ", " + GameManager.SHARE_URL + ", " + GameManager.SHARE_TEXT);
	}

	public void Start() {
		StartCoroutine(WaitForIntro());
	}

	/// <summary>
	/// The game camera stays off until the intro reaches 94% of its normalized time, the intro is
	/// skipped, or quiz test mode is on.
	/// </summary>
	public IEnumerator WaitForIntro() {
		cameraManager.gameObject.SetActive(false);

		while (!testQuizMode && !jumpIntro && introAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.94f) {
			yield return null;
		}

		canvasNormal.SetActive(true);

		cameraManager.gameObject.SetActive(true);

		// In quiz test mode no trains are made and the coroutine idles for ever, so Update's pin
		// code never runs.
		if (testQuizMode) {
			started = true;
			rouletteManager.gameObject.SetActive(false);
			while (true) {
				yield return null;
			}
		}

		introAnimator.gameObject.SetActive(false);

		trains = new TrainDriver[numPlayers];
		for (int i = 0; i < numPlayers; i++) {
			GameObject train;
			if (GameMode == CompleteGameMode) {
				train = Instantiate(train2Prefab);
			} else {
				train = Instantiate(trainPrefab);
			}
			train.name = "Train Player " + (i + 1);
			trains[i] = train.GetComponent<TrainDriver>();

			trains[i].waypointsFather1 = instance.pathGroupManager.path1.transform;
			trains[i].waypointsFather2 = instance.pathGroupManager.path2.transform;
			trains[i].waypointsFather3 = instance.pathGroupManager.path3.transform;

			trains[i].roulette = rouletteManager;
			trains[i].quiz = quizManager;

			trains[i].housesToDrive = 1;

			trains[i].SetActive(false);
		}

		SetupObjectsForCurrentPlayer();

		playerPinManager.SetImages();

		rouletteManager.gameObject.SetActive(false);

		// Set only after the trains exist, because Update indexes trains as soon as this is true.
		started = true;

		Instance.soundManager.Play("trainLoop", true);
	}

	public void FinishGame() {
		quizManager.SetActive(false);
		rouletteManager.SetActive(false);
		hudManager.playersIndicator.SetActive(false);
		finalScreenManager.SetActive(true);

		Instance.soundManager.Play("positiveFeedback", false);
	}

	void OnGUI() {
		cameraManager.keepScreenAspect.AdjustAspect();
	}

	public void ReceivedMemoryWarning(string message) {
		Resources.UnloadUnusedAssets();
		Debug.Log("Memory Manager RECEIVED LOW MEMORY WARNING!");
	}

	public void ShareClick() {
		Analytics.SendDefaultEvent("jog_face_com");
		Instance.soundManager.Play("actionFeedback", false);
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + SHARE_URL);
	}

	public void ShareTwitterClick() {
		Analytics.SendDefaultEvent("jog_tt_com");
		Instance.soundManager.Play("actionFeedback", false);
		Application.OpenURL("https://twitter.com/intent/tweet?url="+SHARE_SHORT_URL+"&text="+SHARE_TEXT);
	}

	public void TurnEnded() {
		Debug.Log("TurnEnded()");
		// The actual player switch happens over many frames in the coroutine; for example, closing
		// the empty-house popup calls this.
		StartCoroutine(FadeAndActivateNext());
	}

	public void FinishScreenRestartButton() {
		Analytics.SendDefaultEvent("fim_menu_inicial");
		Instance.soundManager.Play("actionFeedback", false);
		Application.LoadLevel(0);
	}

	public IEnumerator FadeAndActivateNext() {
		isFading = true;

		// FindNextPlayer has already moved currentPlayer, so every step below works on the next
		// player.
		allEnded = !FindNextPlayer();
		if (!allEnded) {
			yield return new WaitForSeconds(1);
			Color c = Color.black;
			// With a single player there is no fade and the train is never hidden.
			if (numPlayers > 1) {
				fade.enabled = true;
				c.a = 0;
				// Alpha rises 0.06 per wait of about 16 ms, so reaching full black takes 17 steps
				// (ending at 1.02).
				while (c.a < 1) {
					c.a += .06f;
					fade.color = c;
					yield return new WaitForSeconds(.016f);
				}

				for (int i = 0; i < numPlayers; i++) {
					trains[i].SetActive(false);
				}
			}

			foreach (Transform child in questionObjects.transform) {
				child.GetChild(0).GetComponent<Animator>().Play("Empty");
			}

			// Must come before the progress and indicator updates, which read the new player's
			// train through trains and activeTrain.
			SetupObjectsForCurrentPlayer();

			if (trains[currentPlayer].waypoints.Length > 0) {
				// Fraction of the path covered: at waypoint 34 of 69 waypoints, 34*100/68 = 50,
				// times 0.01 gives 0.5.
				Instance.cronometerManager.progress = trains[currentPlayer].currentWaypoint[0] * 100 / (trains[currentPlayer].waypoints.Length - 1) * (1.0f / 100.0f);
			}

			Instance.houseIndicatorManager.UpdateIndicators();

			// Cleared before the fade out so that Update moves the pins to their new places while
			// the screen is still dark.
			isFading = false;
			if (numPlayers > 1) {
				// Alpha falls from 1.02 by 0.1 per step, so the fade out takes 11 steps.
				while (c.a > 0) {
					c.a -= .1f;
					fade.color = c;
					yield return new WaitForSeconds(.016f);
				}
				fade.enabled = false;
			}

			// From waypoint index 67 onward the turn goes straight to the roulette; otherwise the
			// train loop sound resumes.
			if (trains[currentPlayer].GetCurrentWaypointIndex() >= 67) {
				SetupAndShowRoulette();
			} else {
				Instance.soundManager.Play("trainLoop", true);
			}
		} else {
			FinishGame();
		}
	}

	public void SetupAndShowRoulette() {
		rouletteManager.SetActive(true);
		rouletteManager.Show();
	}

	public void JumpIntro() {
		jumpIntro = true;
	}

	public void JumpIntroButton() {
		Analytics.SendDefaultEvent("pular_intro");
		JumpIntro();
	}

	public GameObject canvasNormal;
	public GameObject canvasMobile;


	public void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			hudManager.ResetButton();
		}

		// Until the intro is skipped, Enter or a left click skips it, and after that this check is
		// never made again.
		if (!jumpIntro) {
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0))
				JumpIntroButton();
		}
		if (started && !testQuizMode) {
			for (int i = 0; i < 4; i++) {
				if (i < numPlayers) {

#region Pins Code

					if (trains[i].GetCurrentWaypoint() != null) {
						if (!isFading) {
							playerPinManager.pins[i].transform.position = trains[i].locomotives[0].position + Vector3.up * 3.5f;
						}

						if (trains[i].GetCurrentWaypointIndex() >= 67) {
							playerPinManager.pins[i].SetActive(true);
						}

						// The current player's pin stays over its locomotive. The other pins are
						// moved to 4.5 units above the train's last pin position, which replaces
						// the locomotive position set above.
						if (i == currentPlayer) {
							playerPinManager.pins[i].SetActive(true);
						} else if (!isFading) {
							playerPinManager.pins[i].transform.position = trains[i].lastPinPosition.position + Vector3.up * 4.5f;
							playerPinManager.pins[i].SetActive(true);
						}
					} else {
						playerPinManager.pins[i].SetActive(false);
					}

#endregion

				} else {
					playerPinManager.pins[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Steps round-robin and wraps past the last player. A train with turnSkip misses this one turn
	/// and has the flag cleared as it is passed, and ended trains are always passed. Gives up after
	/// 11 rejected candidates: with 4 ended trains that is almost three rounds, and the result is
	/// false.
	/// </summary>
	private bool FindNextPlayer() {
		int skipCount = 0;
		while (true) {
			currentPlayer++;
			if (currentPlayer > numPlayers - 1) {
				currentPlayer = 0;
			}
			if (!trains[currentPlayer].turnSkip && !trains[currentPlayer].end) {
				return true;
			} else {
				trains[currentPlayer].turnSkip = false;
			}
			skipCount++;
			if (skipCount > 10) {
				return false;
			}
		}
	}

	private void SetupObjectsForCurrentPlayer() {
		TrainDriver driver = trains[currentPlayer];

		Debug.Log("SETUP = " + driver);

		rouletteManager.train = driver;

		hudManager.SetPlayerActive(currentPlayer);

		trains[currentPlayer].SetActive(true);
		activeTrain = trains[currentPlayer];
		quizManager.AdjustQuizVisibility(activeTrain.lastQuizHouse);
	}

	/// <summary>
	/// Points may be negative, but the score never drops below 0: 3 plus -5 gives -2, which is
	/// stored as 0.
	/// </summary>
	public void GiveCurrentPlayerPoints(int points) {
		GetPlayer(currentPlayer).score += points;
		if (GetPlayer(currentPlayer).score < 0) {
			GetPlayer(currentPlayer).score = 0;
		}
		hudManager.UpdateHUD();
	}

	public void GiveCurrentPlayerRightAwnser() {
		GetPlayer(currentPlayer).awnsers++;
		GetPlayer(currentPlayer).awnsersRight++;
	}

	public void GiveCurrentPlayerWrongAwnser() {
		GetPlayer(currentPlayer).awnsers++;
	}

	public Player GetPlayer(int player) {
		for (int i = 0; i < players.Count; i++) {
			if (players[i].player == player) {
				return players[i];
			}
		}
		return null;
	}

	public int GetPlayerIndex(int player) {
		for (int i = 0; i < players.Count; i++) {
			if (players[i].player == player) {
				return i;
			}
		}
		return -1;
	}

	public void AudioClick() {
		Analytics.SendDefaultEvent("jog_audio");
		Instance.soundManager.Play("actionFeedback", false);
		// Only a volume of exactly 1 counts as on, so any other volume is set back to 1.
		if (AudioListener.volume == 1.0f) {
			AudioListener.volume = 0.0f;
		} else {
			AudioListener.volume = 1.0f;
		}
	}

	public void FullScreenClick() {
		Analytics.SendDefaultEvent("jog_telacheia");
		Instance.soundManager.Play("actionFeedback", false);
		Screen.fullScreen = !Screen.fullScreen;
	}

	public void SetHandCursor() {
		Cursor.SetCursor(cursorMouseOver, Vector2.zero, CursorMode.Auto);
	}

	public void SetNormalCursor() {
		Cursor.SetCursor(cursorDefault, Vector2.zero, CursorMode.Auto);
	}
}
