using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's host and scenes, as a player would; every test ends with no
/// exception logged by a script.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	protected readonly Host host;

	protected Play()
	{
		UnityEngine.Random.InitState(7);
		host = new Host(log);
	}

	public void Dispose() { Assert.Equal(0, Engine.Errors); }

	protected static GameManager Game { get { return GameManager.Instance; } }
	protected static TrainDriver Train { get { return Game.activeTrain; } }
	protected static QuizManager Quiz { get { return Game.quizManager; } }

	protected void Run(params string[] lines) { foreach (string line in lines) host.Run(line); }

	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static string Text(string name) { return GameObject.Find(name)?.GetComponent<Text>().text; }
	protected static Transform Audio(string clip) { return GameObject.Find("/Audios")?.transform.FindChild(clip); }
	protected static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(Host.FrameTime); }

	// From the menu, through the intro, to the end of player 1's first move.
	protected void StartGame(int players = 2, bool fast = true, string intro = "wait 1")
	{
		Run("OnBtnBeginClick", fast ? "OnBtnMode2Click" : "OnBtnMode1Click");
		for (int i = 1; i < players; i++) Run("OnBtnChangePlayerDownClick " + i);
		Run("OnBtnStartGameClick", intro);
	}

	// One player in the fast mode spins to the first quiz station, whose question then shows.
	protected void ToFirstQuiz()
	{
		StartGame(1);
		Run("ClosePopup");
		Game.lastQuiz[0] = 2;
		Run("RouletteButtonClick");
	}

	// Shows a quiz station's question to the active train, as arriving there does.
	protected void Ask(int quiz)
	{
		Quiz.LoadQuiz(Train.waypoints[Scenes.QuizWaypoints[quiz - 1]].GetComponent<PathInfo>(), Train);
		host.RunUntilWaiting();
	}

	// Clicks the slot where the shuffle put the alternative with this number in Quiz.json.
	protected void Pick(int alternative)
	{
		var json = Boomlagoon.JSON.JSONObject.Parse(Quiz.jsonFile.text).GetObject("question" + Quiz.quizNumber.text);
		string text = json["alternative" + alternative].Obj["text"].Str;
		Text[] slots = { Quiz.alternative1Text, Quiz.alternative2Text, Quiz.alternative3Text };
		Run("LoadAwnser " + (Array.FindIndex(slots, s => s.text == text) + 1));
	}

	// Puts the active train one step short of the waypoint, driving on to it.
	protected static void Teleport(int waypoint, int houses)
	{
		Game.emptyHousePopupManager.emptyHousePopup.SetActive(false);
		for (int i = 0; i < Train.locomotives.Length; i++) {
			Train.currentWaypoint[i] = waypoint - i;
			Train.locomotives[i].position = Train.waypoints[waypoint - i - 1].position;
		}
		Train.housesToDrive = houses;
	}
}
