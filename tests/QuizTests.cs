/*
 * Tests the quiz flow in a Unity scene through the Play base's helpers: reach or ask a quiz, pick
 * an alternative by its shown position, run named actions, then check texts, popup visibility,
 * diorama animator states, player counters and train position. Each test starts its own game. The
 * expected numbers depend on that setup, such as the first quiz's house and the mode chosen by
 * StartGame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests : Play
{
	/// <summary>
	/// Reads the three alternative labels in on-screen order. Tests either compare that order
	/// directly or sort it to ignore the shuffle.
	/// </summary>
	string[] Alternatives { get { return new[] { Quiz.alternative1Text, Quiz.alternative2Text, Quiz.alternative3Text }.Select(t => t.text).ToArray(); } }

	[Fact]
	public void QuizPlaysItsDioramaAndShowsTheShuffledQuestion()
	{
		ToFirstQuiz();
		QuizAnimation diorama = Quiz.quizAnimations[0];
		Assert.True(diorama.animator.GetCurrentAnimatorStateInfo(0).IsName("Intro"));
		Assert.True(diorama.quizCamera.gameObject.activeSelf);
		Assert.Equal("Para que servem os trilhos?", Text("Question"));
		Assert.Equal("1", Text("QuestionNumber"));
		Assert.Contains("Para guiar as rodas do trem", Alternatives);
		Pick(1);
		Assert.True(diorama.animator.GetCurrentAnimatorStateInfo(0).IsName("Success"));
		Assert.True(diorama.successObjects[0].activeSelf);
		Assert.Equal("Isso mesmo!", Text("RightTitle"));
		Assert.Equal("Os trilhos guiam as rodas e sustentam o peso do trem. Avance 3 casas.", Text("RightResponse2"));
		Assert.False(Shown("RightResponse"));
		Assert.NotNull(Audio("positiveFeedback"));
	}

	[Fact]
	public void RightAnswerInTheFastModeScoresAndDrivesHousesPlusOne()
	{
		ToFirstQuiz();
		Pick(1);
		Run("CloseRightPopup");
		// These values hold for the first quiz reached by ToFirstQuiz in fast mode, after the
		// right popup closes.
		Assert.Equal(40, Game.GetPlayer(0).score);
		Assert.Equal(1, Game.GetPlayer(0).awnsersRight);
		Assert.Equal(7, Train.currentHouse);
		Assert.False(Quiz.quizAnimations[0].gameObject.activeSelf);
		Assert.True(Shown("EmptyHousePopup"));
	}

	[Fact]
	public void WrongAnswerWorthNothingSkipsATurnWithAnExtraHouse()
	{
		ToFirstQuiz();
		Pick(2);
		Assert.True(Quiz.quizAnimations[0].failObjects[0].activeSelf);
		Assert.Equal("Os trilhos não são enfeites: eles guiam o trem. Você fica uma rodada sem jogar.", Text("WrongResponse"));
		Assert.False(Shown("WrongTitle"));
		Run("CloseWrongPopup");
		// One player: the skipped turn is spent at once and the roulette opens again.
		Assert.False(Train.turnSkip);
		Assert.True(Train.extraHouse);
		// Both counters are checked together: one answer given, none right.
		Assert.Equal(new[] { 1, 0 }, new[] { Game.GetPlayer(0).awnsers, Game.GetPlayer(0).awnsersRight });
		Assert.True(Game.rouletteManager.isVisible);
	}

	[Fact]
	public void NegativeWrongAnswerSendsTheTrainBackThatManyHouses()
	{
		ToFirstQuiz();
		Pick(3);
		Assert.Equal("Que pena!", Text("WrongTitle"));
		Assert.Equal("Os trilhos não aquecem os vagões. Volte 2 casas.", Text("WrongResponse2"));
		Run("CloseWrongPopup");
		// Going back 2 houses leaves the lead at waypoint 71, with locomotive 0 placed near
		// waypoint 70.
		Assert.Equal(71, Train.GetCurrentWaypointIndex());
		// The car heads again for the waypoint it was driving to when the lead reached the house.
		Assert.Equal(69, Train.currentWaypoint[1]);
		Assert.True(Vector3.Distance(Train.waypoints[70].position, Train.locomotives[0].position) < 0.1f);
		Assert.Equal(2, Train.currentHouse);
		// The quiz-house marker is reset to 0 and the pin points back to waypoint 50.
		Assert.Equal(0, Train.lastQuizHouse);
		Assert.Equal(Train.waypoints[50], Train.lastPinPosition);
		Assert.False(Game.fade.enabled);
		Assert.True(Game.rouletteManager.isVisible);
	}

	[Fact]
	public void AlternativesAreShuffledEachExactlyOnce()
	{
		StartGame(1);
		string[] json = { "Para guiar as rodas do trem", "Para enfeitar a paisagem", "Para aquecer os vagões" };
		// Asks question 1 six times and records each shown order joined with "|".
		var orders = Enumerable.Range(0, 6).Select(_ => { Ask(1); return string.Join("|", Alternatives); }).ToList();
		// Sorting both sides means each of the three texts must appear exactly once, whatever the
		// order.
		Assert.All(orders, o => Assert.Equal(json.OrderBy(a => a), o.Split('|').OrderBy(a => a)));
		Assert.True(orders.Distinct().Count() > 1);
	}

	[Fact]
	public void PopupLayoutsFollowTheTitleAndTheMode()
	{
		StartGame(1);
		Ask(2);
		Pick(2);
		Assert.Equal("Atrás da faixa amarela você espera com segurança. Avance 2 casas.", Text("RightResponse"));
		Assert.False(Shown("RightTitle") || Shown("RightResponse2"));
		Ask(1);
		Pick(3);
		Assert.False(Shown("WrongResponse") || Shown("RightPopup"));
		Run("FinishScreenRestartButton");
		StartGame(1, fast: false);
		Ask(1);
		Pick(2);
		Assert.Equal("Os trilhos não são enfeites: eles guiam o trem.", Text("WrongResponse"));
		Ask(1);
		Pick(1);
		Assert.Equal("Os trilhos guiam as rodas e sustentam o peso do trem.", Text("RightResponse2"));
	}

	[Fact]
	public void EditorQuizIsLaidOutByLineCount()
	{
		StartGame(1);
		Run("LoadEditorQuiz 2");
		Assert.True(Shown("QuizPopup"));
		Assert.Equal("2", Text("QuestionNumber"));
		Assert.Equal(new[] { "Sobre os trilhos", "Atrás da faixa amarela\nda plataforma", "Na beira da plataforma" }, Alternatives);
		// The second alternative has a line break, so its rect is 92 tall instead of 59. That
		// extra 33 matches the bottom growing from 236 to 269.
		Assert.Equal(195, Quiz.quizTopRect.sizeDelta.y);
		Assert.Equal(new[] { 59f, 92f, 59f }, new[] { Quiz.alternative1Rect, Quiz.alternative2Rect, Quiz.alternative3Rect }.Select(r => r.sizeDelta.y));
		Assert.Equal(Quiz.alternative2Rect.anchoredPosition.y + 109, Quiz.alternative3Rect.anchoredPosition.y);
		Assert.Equal(new Vector2(0, -195), Quiz.quizBottomRect.anchoredPosition);
		Assert.Equal(269, Quiz.quizBottomRect.sizeDelta.y);
		Run("LoadEditorQuiz 1");
		Assert.Equal(150, Quiz.quizTopRect.sizeDelta.y);
		Assert.Equal(236, Quiz.quizBottomRect.sizeDelta.y);
	}

	[Fact]
	public void QuizVisibilityHidesTheDioramasAlreadyPassed()
	{
		StartGame(1);
		// With 6 dioramas, passing 3 hides indexes 0 to 2. Passing -1 shows them all.
		Quiz.AdjustQuizVisibility(3);
		Assert.Equal(new[] { false, false, false, true, true, true }, Quiz.quizAnimations.Select(q => q.gameObject.activeSelf));
		Quiz.AdjustQuizVisibility(-1);
		Assert.All(Quiz.quizAnimations, q => Assert.True(q.gameObject.activeSelf));
	}
}
