/*
 * Board-scene tests that start a game through the Play helpers, move trains with Teleport and
 * host.RunUntilWaiting or popup clicks, and then check scene objects found by name. They cover the
 * final ranking and title screens, which camera is current and where it points, the player pins
 * and house indicators, the locomotive wheel offsets set by trigger zones, the viewport rects
 * chosen by KeepScreenAspect, and several small transform and scene helpers. ScreenMetrics
 * settings are static and shared, so the aspect test puts them back in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : Play
{
	/// <summary>
	/// Returns true when from's forward axis (its rotation applied to +Z) points at to, meaning
	/// both unit vectors lie within 0.01 of each other. For example, from at the origin with
	/// identity rotation faces a target at (0, 0, 5).
	/// </summary>
	static bool Faces(Transform from, Transform to)
	{
		Vector3 way = (to.position - from.position).normalized;
		return Vector3.Distance(way, from.rotation * new Vector3(0, 0, 1)) < 0.01f;
	}

	/// <summary>
	/// Gives the heading in degrees around the vertical axis from from to to. The y part is dropped
	/// first so that height does not tilt the result, and a target straight along +X gives 90.
	/// </summary>
	static float Yaw(Transform from, Transform to)
	{
		Vector3 way = to.position - from.position;
		return Quaternion.LookRotation(new Vector3(way.x, 0, way.z), Vector3.up).eulerAngles.y;
	}

	[Fact]
	public void FinishRanksByScoreThenFinishOrderAndRestarts()
	{
		// Both players tie on 40 points, so the order in which they reached the end decides the
		// ranking. Later, raising player 2 to 80 and calling Start again re-ranks the screen.
		StartGame(2);
		Game.players[1].score = Game.players[0].score = 40;
		Teleport(177, 5);
		host.RunUntilWaiting();
		Assert.True(Game.trains[0].end);
		// Once the first train has ended, the turn passes to player index 1, who is then sent to
		// the same spot.
		Assert.Equal(1, Game.currentPlayer);
		Teleport(177, 5);
		host.RunUntilWaiting();
		// finishOrder counts from 0 in the order the trains ended.
		Assert.Equal(new[] { 0, 1 }, Game.players.Select(p => p.finishOrder));
		Assert.True(Shown("FinalScreen"));
		Assert.Equal(new[] { "Jogador 1", "Jogador 2" }, new[] { Text("FinalName 1"), Text("FinalName 2") });
		Assert.Equal("40 pontos", Text("FinalPoints 1"));
		Assert.Equal("00 acertos / 00 perguntas", Text("Answers 1"));
		Assert.Equal(Color.white, Game.finalScreenManager.posText[0].color);
		// With two players, the third and fourth places stay hidden.
		Assert.False(Shown("Place 3") || Shown("Place 4"));
		Game.players[1].score = 80;
		Game.finalScreenManager.Start();
		Assert.Equal("Jogador 2", Text("FinalName 1"));
		// Player index 0 has dropped to second, and the second-place text takes
		// characterColors[0], while first place read white before the re-rank.
		Assert.Equal(Game.characterColors[0], Game.finalScreenManager.posText[1].color);
		Run("FinishScreenRestartButton");
		Assert.True(Shown("Welcome"));
	}

	[Fact]
	public void OnePlayerGetsATitleByPerformance()
	{
		// Titles are pinned at these ratios of right answers. Zero of none and 1 of 3 (about 33%)
		// give the 'Não foi dessa vez' title, 2 of 3 (about 67%) gives the middle one, and 4 of 5
		// (80%) gives 'Parabéns', which also sends a result event.
		StartGame(1);
		Player player = Game.GetPlayer(0);
		// Reaching the end with no question answered counts as no right answer.
		Teleport(177, 5);
		host.RunUntilWaiting();
		Assert.StartsWith("Não foi dessa vez", Text("FinalTitle"));
		// A single player gets no position or place widgets.
		Assert.False(Shown("Position 1") || Shown("Place 2"));
		player.awnsers = 3;
		player.awnsersRight = 1;
		Game.finalScreenManager.Start();
		Assert.StartsWith("Não foi dessa vez", Text("FinalTitle"));
		player.awnsersRight = 2;
		Game.finalScreenManager.Start();
		Assert.Equal("Você ainda pode melhorar...", Text("FinalTitle"));
		player.awnsers = 5;
		player.awnsersRight = 4;
		Game.finalScreenManager.Start();
		Assert.StartsWith("Parabéns", Text("FinalTitle"));
		Assert.Contains("ExternalCall gaSendEvent(game_ferrovia,resultado,tela_final_otima)", log.ToString());
	}

	[Fact]
	public void BoardCamerasFollowTheActiveTrainAndTheQuizCameraTakesOver()
	{
		// cameras[0] is the look camera that aims at the active train, and cameras[1] is the
		// follow camera that takes over after the Teleport. Whichever camera is current must also
		// be KeepScreenAspect's mainCamera, including the quiz camera while a quiz animation is
		// on.
		StartGame(2);
		CameraManager cameras = Game.cameraManager;
		CameraInfo look = cameras.cameras[0], follow = cameras.cameras[1];
		Assert.True(look.activeSelf && !follow.activeSelf);
		Assert.Equal(look.GetComponent<Camera>(), cameras.currentCamera);
		Assert.Equal(cameras.currentCamera, cameras.keepScreenAspect.mainCamera);
		Assert.True(Faces(look.transform, Train.locomotives[0]));
		Transform pin = Game.playerPinManager.pins[0].transform;
		// The pin turns about y to face the look camera, and precision 1 compares the two yaws
		// rounded to one decimal place.
		Assert.Equal(Yaw(pin, look.transform), pin.eulerAngles.y, 1);
		Quiz.quizAnimations[0].Toggle(true);
		Frames(2);
		Assert.Equal(Quiz.quizAnimations[0].quizCamera, cameras.currentCamera);
		Assert.Equal(cameras.currentCamera, cameras.keepScreenAspect.mainCamera);
		Quiz.quizAnimations[0].Toggle(false);
		Frames(2);
		Assert.Equal(look.GetComponent<Camera>(), cameras.keepScreenAspect.mainCamera);
		Run("ClosePopup");
		// Closing the popup hands the turn to player index 1, and the look camera retargets that
		// train's lead locomotive.
		Assert.Equal(Game.trains[1].locomotives[0], look.lookAtObject);
		Teleport(125, 1);
		host.RunUntilWaiting();
		Assert.True(follow.activeSelf && !look.activeSelf);
		Assert.Equal(follow.GetComponent<Camera>(), cameras.currentCamera);
		// The follow camera sits within 0.2 units of the lead locomotive plus its followPos
		// offset.
		Assert.True(Vector3.Distance(Train.locomotives[0].position + follow.followPos, follow.transform.position) < 0.2f);
	}

	[Fact]
	public void PinsRideAboveTheTrainsAndIndicatorsShowTheActiveHouse()
	{
		// Pins float 3.5 units over a train's lead locomotive. Once that player's turn passes, the
		// pin moves to 4.5 units over lastPinPosition.
		StartGame(2);
		Transform pin = Game.playerPinManager.pins[0].transform;
		Assert.Equal(Game.trains[0].locomotives[0].position + Vector3.up * 3.5f, pin.position);
		// pins[1] starts inactive, yet its position is still checked after the turn passes.
		Assert.False(Game.playerPinManager.pins[1].activeSelf);
		Assert.Equal("1", GameObject.Find("Number 1").GetComponent<TextMesh>().text);
		Assert.False(Shown("Number 2"));
		Transform indicator = GameObject.Find("House 1").transform;
		Assert.True(indicator.GetComponent<SpriteRenderer>().enabled);
		// The house indicator faces the current camera around y, compared to one decimal place.
		Assert.Equal(Yaw(indicator, Game.cameraManager.currentCamera.transform), indicator.eulerAngles.y, 1);
		Run("ClosePopup");
		Assert.Equal(Game.trains[0].lastPinPosition.position + Vector3.up * 4.5f, pin.position);
		Assert.Equal(Game.trains[1].locomotives[0].position + Vector3.up * 3.5f, Game.playerPinManager.pins[1].transform.position);
	}

	[Fact]
	public void IndicatorsRegisterWhenTheirManagerStartsLast()
	{
		// Starts from the menu by hand instead of using StartGame, then waits frame by frame until
		// the indicator manager shows. It switches the manager's object off and on so that it
		// wakes again after the indicators exist, and one second later house 1 must still be
		// drawn.
		Run("OnBtnBeginClick", "OnBtnMode2Click");
		MainMenuManager.Instance.OnBtnStartGameClick();
		while (!Shown("HouseIndicatorManager")) Frames(1);
		Game.houseIndicatorManager.gameObject.SetActive(false);
		Frames(1);
		Game.houseIndicatorManager.gameObject.SetActive(true);
		Run("wait 1");
		Assert.True(GameObject.Find("House 1").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void LocomotiveWheelsFollowTheLongestMarkerLeftFirstAndZeroResets()
	{
		StartGame(1);
		Locomotive lead = Train.locomotivesScript[0];
		// Creates a trigger collider named after the zone at the lead locomotive's position and
		// runs 3 frames while they overlap. It then destroys the trigger so that the next zone
		// starts alone.
		void Enter(string zone)
		{
			Collider trigger = new GameObject(zone).AddComponent<Collider>();
			trigger.isTrigger = true;
			trigger.transform.position = lead.transform.position;
			Frames(3);
			Object.DestroyImmediate(trigger.gameObject);
		}
		// Worked values: '++++ rr' sets the front wheel rotation y to -0.05 and the rear to +0.05,
		// '+++ lr' sets the front to 0.03, and '--- 0' sets it back to 0. After 200 frames, each
		// named wheel's local x has settled at the value checked to two decimals.
		Enter("++++ rr");
		Assert.Equal(-0.05f, lead.frontWheelRotation.y);
		Assert.Equal(0.05f, lead.rearWheelRotation.y);
		Frames(200);
		Assert.Equal(0.65f, lead.FRWheel.localPosition.x, 2);
		Enter("+++ lr");
		Assert.Equal(0.03f, lead.frontWheelRotation.y);
		Frames(200);
		Assert.Equal(-0.6f, lead.FLWheel.localPosition.x, 2);
		Enter("--- 0");
		Assert.Equal(0, lead.frontWheelRotation.y);
		Frames(200);
		Assert.Equal(0.45f, lead.BRWheel.localPosition.x, 2);
	}

	[Fact]
	public void KeepScreenAspectLetterboxesZoomsOrKeepsThePixelSize()
	{
		StartGame(1);
		KeepScreenAspect aspect = Game.cameraManager.keepScreenAspect;
		void Check(float x, float y, float w, float h, Rect r) { Assert.Equal(new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }.Select(v => (float)System.Math.Round(v, 3))); }
		try {
			// These viewport rects keep a 16:9 picture. At 2560x1080 the 1920 pixels used leave
			// 320 on each side, giving x = 320/2560 = 0.125 and width 0.75. At 1280x1024 the 720
			// rows used give height 720/1024 = 0.703 and y = 152/1024 = 0.148.
			Screen.SetResolution(2560, 1080, false);
			aspect.AdjustAspect();
			Check(0.125f, 0, 0.75f, 1, aspect.mainCamera.rect);
			Check(0.125f, 0, 0.75f, 1, aspect.hudCamera.rect);
			Screen.SetResolution(1280, 1024, false);
			aspect.AdjustAspect();
			Check(0, 0.148f, 1, 0.703f, aspect.mainCamera.rect);
			// Zoom mode keeps the HUD letterboxed but widens the main camera to fill the height,
			// giving width 1820.4/1280 = 1.422, centred by x = -0.211.
			ScreenMetrics.resizeMode = ScreenMetrics.RESIZE_ZOOM;
			aspect.AdjustAspect();
			Check(0, 0.148f, 1, 0.703f, aspect.hudCamera.rect);
			Check(-0.211f, 0, 1.422f, 1, aspect.mainCamera.rect);
			// With resizeToScreen off, the HUD keeps a 1280x720 pixel area, centred in 2560x1440
			// as the rect 0.25, 0.25, 0.5, 0.5.
			ScreenMetrics.resizeToScreen = false;
			Screen.SetResolution(2560, 1440, false);
			aspect.AdjustAspect();
			Check(0.25f, 0.25f, 0.5f, 0.5f, aspect.hudCamera.rect);
		} finally {
			// ScreenMetrics settings are static, so they are restored even when an assertion
			// fails, leaving letterbox mode and resizeToScreen for later tests.
			ScreenMetrics.resizeMode = ScreenMetrics.RESIZE_LETTERBOX;
			ScreenMetrics.resizeToScreen = true;
		}
	}

	[Fact]
	public void SceneHelpersSwapShadersShowHoverListsHideMobileAndFreeMemory()
	{
		// Checks several small scene helpers. The ShaderSwitcher's materials use the mobile
		// shaders, the mobile canvas is hidden, hovering swaps the share icon for its hint,
		// PlaySound leaves a clip object behind, and a low memory warning is logged.
		StartGame(1);
		ShaderSwitcher switcher = Object.FindObjectOfType<ShaderSwitcher>();
		Assert.Equal(switcher.shaderMobile[0], switcher.material[0].shader);
		Assert.Equal("Unlit/Texture", switcher.autoMaterial[0].shader.name);
		Assert.False(Game.canvasMobile.activeSelf);
		Run("OnMouseOver");
		Assert.True(Shown("ShareHint") && !Shown("ShareIcon"));
		Run("OnMouseExit");
		Assert.True(!Shown("ShareHint") && Shown("ShareIcon"));
		Run("PlaySound fireBurning");
		Assert.NotNull(Audio("fireBurning"));
		Run("ReceivedMemoryWarning low");
		Assert.Contains("Memory Manager RECEIVED LOW MEMORY WARNING!", log.ToString());
	}

	[Fact]
	public void PublicHelpersFindChildrenWaypointsSidesAndWidths()
	{
		StartGame(1);
		Transform board = Game.pathGroupManager.transform, path2 = Game.pathGroupManager.path2.transform;
		// GetChildIndex gives a direct child's position (path2 is index 1) and -1 for a transform
		// that is not a child. ResetTransformation puts a moved and turned transform back to zero
		// position and identity rotation.
		Assert.Equal(1, board.GetChildIndex(path2));
		Assert.Equal(-1, board.GetChildIndex(Train.transform));
		path2.position = new Vector3(1, 2, 3);
		path2.localRotation = Quaternion.Euler(0, 90, 0);
		path2.ResetTransformation();
		Assert.Equal(Vector3.zero, path2.position);
		Assert.Equal(Quaternion.identity, path2.localRotation);
		// Waypoint numbers 5, 1005 and 2005 resolve to Waypoint 5, 65 and 125, so each step of
		// 1000 moves 60 along the waypoint names.
		Assert.Equal(new[] { "Waypoint 5", "Waypoint 65", "Waypoint 125" }, new[] { 5, 1005, 2005 }.Select(i => Game.pathGroupManager.GetWaypointTransform(i).name));
		Transform camera = Game.cameraManager.currentCamera.transform, lead = Train.locomotives[0];
		// GetRelativePositionX gives 1 for a camera 3 units to the lead locomotive's right and -1
		// for one 3 units to its left.
		camera.position = lead.position + lead.rotation * new Vector3(3, 0, 0);
		Assert.Equal(1, TrainDriver.GetRelativePositionX(lead, camera), 3);
		camera.position = lead.position + lead.rotation * new Vector3(-3, 0, 0.0001f);
		Assert.Equal(-1, TrainDriver.GetRelativePositionX(lead, camera), 3);
		Assert.Equal(6.4f, ScreenMetrics.GetHalfWidthMetersByOrtSize(2.85f), 3);
	}
}
