/*
 * Game-scene tests that start from the menu, drive turns with popup and button clicks, and then
 * check the game state, the HUD and the log. They follow the intro wait and skip, turn order with
 * skipped and ended trains, score clamping, the route progress bar, the roulette and its forced
 * quiz roll, complete mode's quiz-to-quiz driving, the HUD audio and full-screen toggles, the
 * reset pause, the share links and the sound manager's clip lifetime.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
	[Fact]
	public void IntroWaitsForItsAnimationOrIsSkipped()
	{
		// Without a skip, the game starts only after a full second and no skip event is logged.
		// Pressing Return during the intro starts the game at once, logs the skip and hides the
		// intro animator.
		Run("OnBtnBeginClick", "OnBtnMode2Click", "OnBtnStartGameClick");
		Assert.False(Game.started || Game.canvasNormal.activeSelf);
		Run("wait 0.5");
		Assert.False(Game.started);
		Run("wait 0.5");
		Assert.True(Game.started && Shown("EmptyHousePopup"));
		Assert.DoesNotContain("pular_intro", log.ToString());
		Run("key Escape", "ConfirmClick");
		StartGame(3, fast: false, intro: "key Return");
		Assert.True(Game.started && Game.canvasNormal.activeSelf && !Game.introAnimator.gameObject.activeSelf);
		Assert.True(Shown("EmptyHousePopup"));
		Assert.Contains("pular_intro", log.ToString());
		// With three players, every train has three locomotives, only the first train's object is
		// active, and the roulette stays hidden while the empty-house popup shows.
		Assert.All(Game.trains, t => Assert.Equal(3, t.locomotives.Length));
		Assert.Equal(Game.trains[0], Game.activeTrain);
		Assert.False(Game.trains[1].gameObject.activeSelf);
		Assert.False(Game.rouletteManager.gameObject.activeSelf);
		Assert.Equal("Character 1", Game.playerPinManager.playerImages[2].sprite.name);
	}

	[Fact]
	public void TurnsPassOverEndedTrainsAndSpendSkippedTurns()
	{
		// Player index 1 is flagged to skip, so closing the popup moves the turn from 0 straight
		// to 2 and clears the flag. Later, ended trains are passed over, and once every train has
		// ended the final screen opens.
		StartGame(3);
		Game.trains[1].turnSkip = true;
		Run("ClosePopup");
		Assert.Equal(2, Game.currentPlayer);
		Assert.False(Game.trains[1].turnSkip);
		// The active player's top bar is 90 high and the others are 23, and the fourth indicator
		// stays off with three players.
		Assert.Equal(new[] { 23f, 23f, 90f }, Game.hudManager.top.Take(3).Select(t => t.sizeDelta.y));
		Assert.True(Game.hudManager.bars[2].activeSelf && !Game.hudManager.bars[0].activeSelf);
		Assert.False(Game.hudManager.indicatorObjects[3].activeSelf);
		Game.trains[0].end = true;
		Run("ClosePopup");
		// Train 0 has ended, so the turn wraps from player 2 past it to player 1, whose train
		// still sits at waypoint 68.
		Assert.Equal(1, Game.currentPlayer);
		Assert.Equal(68, Train.GetCurrentWaypointIndex());
		Assert.False(Game.finalScreenManager.activeSelf);
		Game.trains[1].end = Game.trains[2].end = true;
		Run("ClosePopup");
		Assert.True(Game.finalScreenManager.activeSelf);
		Assert.False(Game.hudManager.playersIndicator.activeSelf);
	}

	[Fact]
	public void ScoresStayAtZeroOrMoreAndMissingPlayersAreNotFound()
	{
		StartGame(2);
		// Scores never go below zero, so 40 minus 100 gives 0, not -60. An index past the two
		// players gives null and -1.
		Game.GiveCurrentPlayerPoints(40);
		Assert.Equal("40", Text("Points 1"));
		Game.GiveCurrentPlayerPoints(-100);
		Assert.Equal(0, Game.GetPlayer(0).score);
		Assert.Null(Game.GetPlayer(5));
		Assert.Equal(-1, Game.GetPlayerIndex(5));
	}

	[Fact]
	public void ProgressBarShowsTheActiveTrainsShareOfTheRoute()
	{
		StartGame(2);
		Image bar = Game.cronometerManager.bar;
		// The fill stays 0.37 through the first turn change and reads 0.38 after the second, both
		// compared to three decimals.
		Assert.Equal(0.37f, bar.fillAmount, 3);
		Run("ClosePopup");
		Assert.Equal(0.37f, bar.fillAmount, 3);
		Run("ClosePopup");
		Assert.Equal(0.38f, bar.fillAmount, 3);
	}

	[Fact]
	public void RouletteSpinsAndTheTrainDrivesThatManyHouses()
	{
		StartGame(1);
		Run("ClosePopup");
		Assert.Equal("Jogador 1 gire a roleta", Text("RoulettePlayer"));
		Run("RouletteButtonClick");
		int roll = Game.rouletteManager.LastRandNumber;
		Assert.InRange(roll, 1, 6);
		// Station 4 is a quiz: a roll of 3 stops there, and longer rolls drive past it.
		Assert.Equal(roll < 3 ? roll + 1 : roll == 3 ? 4 : roll + 2, Train.currentHouse);
		Assert.Equal(roll == 3, Shown("QuizPopup"));
		Assert.False(Game.rouletteManager.isVisible);
	}

	[Fact]
	public void RouletteAimsAtTheQuizAddsTheExtraHouseAndReopensAt163()
	{
		StartGame(1);
		Run("ClosePopup");
		RouletteManager roulette = Game.rouletteManager;
		// With lastQuiz[0] at 2, the spin is forced to 3, the extraHouse flag is spent, the train
		// reaches house 6 and lastQuiz[0] advances to 3.
		Game.lastQuiz[0] = 2;
		Train.extraHouse = true;
		Run("RouletteButtonClick");
		Assert.Equal(3, roulette.LastRandNumber);
		Assert.False(Train.extraHouse);
		Assert.Equal(6, Train.currentHouse);
		Assert.Equal(3, Game.lastQuiz[0]);
		// From waypoint 161 the train stops at 164, and the roulette reopens straight away with no
		// empty-house popup.
		Teleport(161, 1);
		host.RunUntilWaiting();
		Assert.Equal(164, Train.GetCurrentWaypointIndex());
		Assert.True(roulette.isVisible && roulette.gameObject.activeSelf);
		Assert.False(Shown("EmptyHousePopup"));
		// With lastQuiz[0] reset to 0 before each of 20 spins, the roll is not forced and stays
		// within 1 to 6.
		for (int i = 0; i < 20; i++) {
			Game.lastQuiz[0] = 0;
			roulette.RouletteButtonClick();
			Assert.InRange(roulette.LastRandNumber, 1, 6);
		}
	}

	[Fact]
	public void CompleteModeDrivesToTheNextQuizStationAndEndsTheTurnAfterIt()
	{
		// Complete mode shows no roulette: each turn drives to the next quiz station, 15 waypoints
		// apart (77, 92, 107). A right answer gives 40 points, and a wrong one still counts as
		// answered, so two quizzes with one right read 2 and 1.
		StartGame(1, fast: false);
		Run("ClosePopup");
		Assert.False(Game.rouletteManager.gameObject.activeSelf);
		Assert.Equal(77, Train.GetCurrentWaypointIndex());
		Assert.Equal("1", Quiz.quizNumber.text);
		Pick(1);
		Assert.Equal("Os trilhos guiam as rodas e sustentam o peso do trem.", Text("RightResponse2"));
		Run("CloseRightPopup");
		Assert.Equal(40, Game.GetPlayer(0).score);
		Assert.Equal(92, Train.GetCurrentWaypointIndex());
		Assert.Equal("2", Quiz.quizNumber.text);
		Pick(3);
		Run("CloseWrongPopup");
		Assert.Equal(new[] { 2, 1 }, new[] { Game.GetPlayer(0).awnsers, Game.GetPlayer(0).awnsersRight });
		Assert.Equal(107, Train.GetCurrentWaypointIndex());
	}

	[Fact]
	public void HudShowsTheActivePlayerAndTogglesAudioAndFullScreen()
	{
		StartGame(2);
		HUDManager hud = Game.hudManager;
		// At the start, player 1's top bar is 90 high, only the first avatar shows, and its points
		// use activeTextColor. Each audio click flips AudioListener.volume and the on and off
		// icons, and going full screen logs a click event.
		Assert.Equal(90, hud.top[0].sizeDelta.y);
		Assert.True(hud.avatars[0].enabled && !hud.avatars[1].enabled);
		Assert.Equal(hud.activeTextColor, hud.playerPoints[0].color);
		Run("AudioClick");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(hud.audioOffIcon.activeSelf && !hud.audioOnIcon.activeSelf);
		Run("AudioClick");
		Assert.True(hud.audioOnIcon.activeSelf);
		Run("FullScreenClick");
		Assert.True(Screen.fullScreen && hud.fullScreenOnIcon.activeSelf && !hud.fullScreenOffIcon.activeSelf);
		Assert.Contains("ExternalCall gaSendEvent(game_ferrovia,clique,jog_telacheia)", log.ToString());
	}

	[Fact]
	public void ResetPausesThenCancelResumesAndConfirmGoesToTheMenu()
	{
		StartGame(2);
		// Escape opens the reset popup and pauses the game: timeScale is 0, the train loop sound
		// is gone, and the lead locomotive does not move during a second of waiting. Cancelling
		// leaves the train on house 2, while confirming restores timeScale 1 and returns to the
		// welcome screen.
		Teleport(69, 1);
		Run("key Escape");
		Assert.True(Shown("ResetPopup"));
		Assert.Equal(0, Time.timeScale);
		Assert.Null(Audio("trainLoop"));
		Vector3 at = Train.locomotives[0].position;
		Run("wait 1");
		Assert.Equal(at, Train.locomotives[0].position);
		Run("CancelClick");
		Assert.False(Shown("ResetPopup"));
		Assert.Equal(2, Train.currentHouse);
		Run("ResetButton", "ConfirmClick");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("Welcome"));
	}

	[Fact]
	public void ShareLinksOpenAndTheirEventsReachThePage()
	{
		StartGame(1);
		// ShareClick logs the Facebook event and opens the Facebook sharer, and ShareTwitterClick
		// does the same for Twitter.
		Run("ShareClick", "ShareTwitterClick");
		string page = log.ToString();
		Assert.Contains("ExternalCall gaSendEvent(game_ferrovia,clique,jog_face_com)", page);
		Assert.Contains("OpenURL https://www.facebook.com/sharer/sharer.php?u=http://railgame.example/game/default.aspx", page);
		Assert.Contains("ExternalCall gaSendEvent(game_ferrovia,clique,jog_tt_com)", page);
		Assert.Contains("OpenURL https://twitter.com/intent/tweet?url=http://railgame.example/s&text=Eu testei", page);
	}

	[Fact]
	public void SoundsLoopOnceAndOneShotsGoWhenTheyStop()
	{
		// Runs in the menu scene. A second Play of trainLoop reuses the single object under
		// /Audios and clears its loop flag, and a one-shot clip is gone within 20 frames.
		// StopSound removes a playing clip, and a clip name that does not exist throws
		// NullReferenceException.
		SoundManager sound = MainMenuManager.Instance.soundManager;
		sound.Play("trainLoop", true);
		sound.Play("trainLoop", false);
		Assert.Single(GameObject.Find("/Audios").transform.Cast<Transform>(), t => t.name == "trainLoop");
		Assert.False(Audio("trainLoop").GetComponent<AudioSource>().loop);
		sound.Play("nextHouse");
		Frames(20);
		Assert.Null(Audio("nextHouse"));
		sound.StopSound("trainLoop");
		Assert.Null(Audio("trainLoop"));
		Assert.Throws<System.NullReferenceException>(() => sound.Play("noSuchClip"));
	}
}
