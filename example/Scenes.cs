using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two levels, built in code the way their scene files would hold them: the menu (0) and the
/// game, "CubeTrain" (1).
/// </summary>
public static class Scenes
{
	public const int Characters = 5;
	// Houses stand every third waypoint from 67 on; these of them are quiz stations 1..6.
	public const int FirstHouse = 67, HouseStep = 3, LastWaypoint = 178;
	public static readonly int[] QuizWaypoints = { 76, 91, 106, 121, 136, 151 };

	static readonly Color[] seatColors = { new Color(0.5f, 0.5f, 0.5f), new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 0.6f, 0), new Color(1, 0.8f, 0) };

	public static void Register()
	{
		Engine.RegisterLevel(0, "Menu", BuildMenu);
		Engine.RegisterLevel(1, "CubeTrain", BuildGame);
	}

	static GameObject Make(string name, Component parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static Transform Node(string name, Component parent = null, bool active = true)
	{
		return Make(name, parent, active).transform;
	}

	static T Make<T>(string name, Component parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, Component parent, string text = "")
	{
		Text label = Make<Text>(name, parent);
		label.text = text;
		return label;
	}

	static T[] Many<T>(int count, System.Func<int, T> make) { return Enumerable.Range(1, count).Select(make).ToArray(); }

	static Sprite[] Sprites(string name, int count) { return Many(count, i => new Sprite { name = name + i }); }

	static SoundManager SoundManager(Transform prefabs)
	{
		Transform track = Node("PersistentSoundTrack", prefabs);
		AudioSource source = track.gameObject.AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load("Audio/soundTrackDefault");
		source.loop = true;
		PersistentSoundTrack persistent = track.gameObject.AddComponent<PersistentSoundTrack>();
		persistent.soundTrackDefault = source.clip;
		persistent.soundTrackSecondary = (AudioClip)Resources.Load("Audio/soundTrackSecondary");
		persistent.audioSource = source;
		SoundManager sound = Make<SoundManager>("SoundManager");
		sound.persistentSoundTrackPrefab = track.gameObject;
		return sound;
	}

	public static void BuildMenu()
	{
		Transform prefabs = Node("Prefabs", null, false);
		Transform canvas = Node("Canvas");
		MainMenuManager menu = Make<MainMenuManager>("MainMenuManager");
		menu.soundManager = SoundManager(prefabs);
		menu.welcome = Label("Welcome", canvas, "Bem-vindo ao jogo da Ferrovia! Clique em embarcar.").gameObject;
		menu.modeSelect = Label("ModeSelect", canvas, "Escolha o modo: completo (carga) ou rápido (passageiros).").gameObject;
		menu.playerSelect = Label("PlayerSelect", canvas, "Escolha os passageiros e seus nomes.").gameObject;
		menu.loading = Label("Loading", canvas, "Carregando...").gameObject;
		menu.playerPhotos = Many(4, i => Make<Image>("Photo " + i, menu.playerSelect.transform));
		menu.playerColors = Many(4, i => Make<Image>("Color " + i, menu.playerSelect.transform));
		menu.playerDisables = Many(3, i => Make("Disabled " + (i + 1), menu.playerSelect.transform));
		menu.playerNames = Many(4, i => Label("Name " + i, menu.playerSelect.transform));
		menu.inputFields = Many(4, i => Make<InputField>("Input " + i, menu.playerSelect.transform));
		foreach (InputField empty in menu.inputFields.Skip(1)) empty.interactable = false;
		menu.playerSprites = new[] { new Sprite { name = "Empty" } }.Concat(Sprites("Character ", Characters)).ToArray();
		menu.colors = seatColors;
		menu.cursorDefault = new Texture2D { name = "CursorDefault" };
		menu.cursorMouseOver = new Texture2D { name = "CursorHand" };
	}

	public static void BuildGame()
	{
		Transform prefabs = Node("Prefabs", null, false);
		GameManager game = Make<GameManager>("GameManager");
		game.soundManager = SoundManager(prefabs);
		game.trainPrefab = Train("Train", prefabs);
		game.train2Prefab = Train("Train2", prefabs);
		game.characterImages = Sprites("Character ", Characters);
		game.characterColors = seatColors.Skip(1).ToArray();
		game.cursorDefault = new Texture2D { name = "CursorDefault" };
		game.cursorMouseOver = new Texture2D { name = "CursorHand" };
		game.introAnimator = Make<Animator>("Intro");
		game.introAnimator.Play("Intro");
		game.houseIndicatorManager = Make<HouseIndicatorManager>("HouseIndicatorManager");

		Make<Camera>("Main Camera");
		Camera hudCamera = Make<Camera>("HUD Camera");
		// The board cameras wait inactive until CameraManager hands them the train.
		game.cameraManager = Make<CameraManager>("Cameras");
		CameraInfo look = Make<CameraInfo>("Board Camera 1", game.cameraManager, false);
		look.transform.position = new Vector3(12, 10, 40);
		look.lookAt = true;
		look.activeBetween = new Vector2(0, 100);
		CameraInfo follow = Make<CameraInfo>("Board Camera 2", game.cameraManager, false);
		follow.follow = true;
		follow.followPos = new Vector3(0, 6, -8);
		follow.followEuler = new Vector3(30, 0, 0);
		follow.activeBetween = new Vector2(101, 999);
		game.cameraManager.cameras = new[] { look, follow };
		KeepScreenAspect aspect = Make<KeepScreenAspect>("ScreenAspect");
		aspect.hudCamera = hudCamera;
		aspect.cameras = game.cameraManager.cameras.Select(c => c.gameObject.AddComponent<Camera>()).ToArray();
		game.cameraManager.keepScreenAspect = aspect;

		game.pathGroupManager = Board(game.cameraManager);
		game.questionObjects = Make("Quizzes");
		Transform canvas = Node("CanvasNormal", null, false);
		game.canvasNormal = canvas.gameObject;
		game.canvasMobile = Make<HideInDesktopMode>("CanvasMobile").gameObject;
		Label("MobileHint", game.canvasMobile.transform, "Toque na tela para jogar");
		game.fade = Make<Image>("Fade", canvas);

		game.playerPinManager = Make<PlayerPinManager>("Pins");
		game.playerPinManager.pins = Many(4, i => Make<PlayerPin>("Pin " + i, game.playerPinManager));
		foreach (PlayerPin pin in game.playerPinManager.pins) pin.cameraManager = game.cameraManager;
		game.playerPinManager.playerImages = Many(4, i => Make<Image>("PinPhoto " + i, game.playerPinManager.pins[i - 1]));
		game.playerPinManager.colors = Many(4, i => Make<Image>("PinColor " + i, game.playerPinManager.pins[i - 1]));
		game.playerPinManager.names = Many(4, i => Label("PinName " + i, game.playerPinManager.pins[i - 1]));

		game.quizManager = Quiz(canvas, game.questionObjects.transform, game.fade);
		game.rouletteManager = Roulette(canvas);
		game.hudManager = Hud(canvas);
		game.finalScreenManager = FinalScreen(canvas);
		game.cronometerManager = Make<CronometerManager>("Progress", canvas);
		game.cronometerManager.bar = Make<Image>("ProgressBar", game.cronometerManager);
		Text emptyHouse = Label("EmptyHousePopup", canvas, "Casa vazia! Nenhuma pergunta aqui.");
		emptyHouse.gameObject.SetActive(false);
		game.emptyHousePopupManager = emptyHouse.gameObject.AddComponent<EmptyHousePopupManager>();
		game.emptyHousePopupManager.emptyHousePopup = emptyHouse.gameObject;
		game.emptyHousePopupManager.fade = game.fade;

		MouseOver share = Make<MouseOver>("ShareButton", canvas);
		share.overList = new[] { Label("ShareHint", share, "Compartilhe o jogo!").gameObject };
		share.overList[0].SetActive(false);
		share.exitList = new[] { Make("ShareIcon", share) };

		ShaderSwitcher switcher = Make<ShaderSwitcher>("ShaderSwitcher");
		Shader standard = new Shader { name = "Standard" }, mobile = new Shader { name = "Mobile/Diffuse" };
		switcher.material = new[] { new Material { name = "Board", shader = standard } };
		switcher.shaderStandalone = new[] { standard };
		switcher.shaderMobile = new[] { mobile };
		switcher.autoMaterial = new[] { new Material { name = "Trees", shader = standard } };
		switcher.from = new[] { standard };
		switcher.to = new[] { new Shader { name = "Unlit/Texture" } };
	}

	static GameObject Train(string name, Transform prefabs)
	{
		TrainDriver driver = Make<TrainDriver>(name, prefabs);
		// The complete mode's cargo train pulls one car more.
		driver.locomotivesScript = Many(name == "Train" ? 2 : 3, i => Locomotive(i == 1 ? "Locomotive" : "Car " + (i - 1), driver, -1.5f * (i - 1)));
		driver.locomotives = driver.locomotivesScript.Select(l => l.transform).ToArray();
		driver.waypoints = new Transform[0];
		driver.currentWaypoint = new int[0];
		return driver.gameObject;
	}

	static Locomotive Locomotive(string name, Component train, float z)
	{
		Locomotive locomotive = Make<Locomotive>(name, train);
		locomotive.transform.localPosition = new Vector3(0, 0, z);
		locomotive.gameObject.AddComponent<Collider>();
		Transform[] wheels = Many(4, i => Node(new[] { "FL", "FR", "BL", "BR" }[i - 1], locomotive));
		for (int i = 0; i < 4; i++) wheels[i].localPosition = new Vector3(i % 2 == 0 ? -0.45f : 0.45f, 0, i < 2 ? 0.5f : -0.5f);
		locomotive.FLWheel = wheels[0]; locomotive.FRWheel = wheels[1]; locomotive.BLWheel = wheels[2]; locomotive.BRWheel = wheels[3];
		return locomotive;
	}

	// Waypoints one unit apart along z, split over three paths and linked across them.
	static PathGroupManager Board(CameraManager cameras)
	{
		PathGroupManager group = Make<PathGroupManager>("Board");
		PathManager[] paths = Many(3, i => Make<PathManager>("path" + i, group));
		group.path1 = paths[0]; group.path2 = paths[1]; group.path3 = paths[2];
		PathInfo previous = null;
		for (int w = 0, house = 0; w <= LastWaypoint; w++) {
			PathInfo point = Make<PathInfo>("Waypoint " + w, paths[w / 60]);
			point.transform.position = new Vector3(0, 0, w + 1);
			if (previous != null) { previous.next = point.gameObject; point.prev = previous.gameObject; }
			previous = point;
			if (w < FirstHouse || w == LastWaypoint || (w - FirstHouse) % HouseStep != 0) continue;
			point.houseNumber = ++house;
			HouseIndicator indicator = Make<HouseIndicator>("House " + house, point);
			indicator.transform.localPosition = new Vector3(1.5f, 0, 0);
			indicator.gameObject.AddComponent<SpriteRenderer>();
			indicator.cameraManager = cameras;
			Make<TextMesh>("Number " + house, indicator).text = house.ToString();
			// A quiz station holds its diorama instead of a house.
			point.quizId = System.Array.IndexOf(QuizWaypoints, w) + 1;
			if (point.quizId == 0) { point.quizId = -1; point.house = indicator.gameObject; }
		}
		string[] zones = { "Zone ++ l", "Zone --- rr", "Zone 0" };
		for (int i = 0; i < zones.Length; i++) {
			Collider zone = Make<Collider>(zones[i], group);
			zone.transform.position = new Vector3(0, 0, 10 + 20 * i);
			zone.isTrigger = true;
		}
		return group;
	}

	static QuizManager Quiz(Transform canvas, Transform questions, Image fade)
	{
		QuizManager quiz = Make<QuizManager>("QuizManager");
		quiz.jsonFile = (TextAsset)Resources.Load("Quiz");
		quiz.fade = fade;
		quiz.quizAnimations = Many(QuizWaypoints.Length, i => {
			QuizAnimation scene = Make<QuizAnimation>("Quiz " + i, questions);
			scene.animator = Make<Animator>("Diorama " + i, scene);
			scene.animator.gameObject.AddComponent<DioramaSoundManager>();
			scene.quizCamera = Make<Camera>("Quiz Camera " + i, scene);
			scene.extraObjects = new[] { Make("Fire " + i, scene) };
			scene.successObjects = new[] { Make("Celebration " + i, scene, false) };
			scene.failObjects = new[] { Make("Smoke " + i, scene, false) };
			return scene;
		});
		quiz.quizPopup = Make("QuizPopup", canvas, false);
		quiz.quizTopRect = Make<RectTransform>("QuizTop", quiz.quizPopup.transform);
		quiz.quizText = Label("Question", quiz.quizTopRect);
		quiz.quizNumber = Label("QuestionNumber", quiz.quizTopRect);
		quiz.quizBottomRect = Make<RectTransform>("QuizBottom", quiz.quizPopup.transform);
		RectTransform[] rects = Many(3, i => Make<RectTransform>("Alternative " + i, quiz.quizBottomRect));
		Text[] texts = rects.Select(r => r.gameObject.AddComponent<Text>()).ToArray();
		quiz.alternative1Rect = rects[0]; quiz.alternative2Rect = rects[1]; quiz.alternative3Rect = rects[2];
		quiz.alternative1Text = texts[0]; quiz.alternative2Text = texts[1]; quiz.alternative3Text = texts[2];
		quiz.rightPopup = Make("RightPopup", canvas, false);
		quiz.rightTitleText = Label("RightTitle", quiz.rightPopup.transform);
		quiz.rightResponseText = Label("RightResponse", quiz.rightPopup.transform);
		quiz.rightResponseText2 = Label("RightResponse2", quiz.rightPopup.transform);
		quiz.wrongPopup = Make("WrongPopup", canvas, false);
		quiz.wrongTitleText = Label("WrongTitle", quiz.wrongPopup.transform);
		quiz.wrongResponseText = Label("WrongResponse", quiz.wrongPopup.transform);
		quiz.wrongResponseText2 = Label("WrongResponse2", quiz.wrongPopup.transform);
		return quiz;
	}

	static RouletteManager Roulette(Transform canvas)
	{
		RouletteManager roulette = Make<RouletteManager>("Roulette", canvas);
		roulette.gameObject.AddComponent<Animator>();
		roulette.button = Make<Button>("RouletteButton", roulette);
		roulette.playerText = Label("RoulettePlayer", roulette);
		roulette.playerText2 = Label("RoulettePlayerShadow", roulette);
		roulette.arrow = Make<Image>("Arrow", roulette);
		roulette.over = Make("RouletteOver", roulette);
		roulette.arrowSprites = Sprites("Arrow ", 2);
		return roulette;
	}

	static HUDManager Hud(Transform canvas)
	{
		HUDManager hud = Make<HUDManager>("HUD", canvas);
		hud.playersIndicator = Make("Players", hud);
		hud.indicatorObjects = Many(4, i => Make("Indicator " + i, hud.playersIndicator.transform));
		Transform Slot(int i) { return hud.indicatorObjects[i - 1].transform; }
		hud.playerPoints = Many(4, i => Label("Points " + i, Slot(i)));
		hud.colors = Many(4, i => Make<Image>("Color " + i, Slot(i)));
		hud.top = Many(4, i => Make<RectTransform>("Top " + i, Slot(i)));
		hud.avatars = Many(4, i => Make<Image>("Avatar " + i, Slot(i)));
		hud.names = Many(4, i => Label("Name " + i, Slot(i)));
		hud.bars = Many(4, i => Make("Bar " + i, Slot(i)));
		hud.activeTextColor = Color.white;
		hud.inativeTextColor = new Color(0.6f, 0.6f, 0.6f);
		hud.audioOnIcon = Make("AudioOn", hud);
		hud.audioOffIcon = Make("AudioOff", hud);
		hud.fullScreenOnIcon = Make("FullScreenOn", hud);
		hud.fullScreenOffIcon = Make("FullScreenOff", hud);
		hud.resetPopup = Make<ConfirmationScreenManager>("ResetPopup", canvas, false);
		Label("ResetQuestion", hud.resetPopup, "Deseja mesmo reiniciar o jogo?");
		return hud;
	}

	static FinalScreenManager FinalScreen(Transform canvas)
	{
		FinalScreenManager final = Make<FinalScreenManager>("FinalScreen", canvas, false);
		final.players = Many(4, i => Make("Place " + i, final));
		Transform Slot(int i) { return final.players[i - 1].transform; }
		final.playerPhotos = Many(4, i => Make<Image>("FinalPhoto " + i, Slot(i)));
		final.playerColors = Many(4, i => Make<Image>("FinalColor " + i, Slot(i)));
		final.posText = Many(4, i => Label("Position " + i, Slot(i), i + "º"));
		final.playerText = Many(4, i => Label("FinalName " + i, Slot(i)));
		final.awnsers = Many(4, i => Label("Answers " + i, Slot(i)));
		final.points = Many(4, i => Label("FinalPoints " + i, Slot(i)));
		final.title = Label("FinalTitle", final);
		return final;
	}
}
