/*
 * Menu-scene tests that click through the main menu by method name and check PlayerPrefs, seat
 * sprites and the scene objects that follow. They cover the path from the welcome screen to each
 * player's first turn, seat cycling and reset on the player select screen, Escape quitting, cursor
 * swapping in both scenes, and the soundtrack object that persists across scene loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	MainMenuManager Menu { get { return MainMenuManager.Instance; } }
	/// <summary>
	/// Gives the sprite name for each seat, or null for an empty seat with no sprite.
	/// </summary>
	string[] Seats { get { return Menu.playerPhotos.Select(p => p.sprite?.name).ToArray(); } }

	[Fact]
	public void FromTheMenuToTheFirstMoveOfEachPlayer()
	{
		Assert.StartsWith("Bem-vindo", Text("Welcome"));
		Run("OnBtnBeginClick");
		Assert.False(Shown("Welcome"));
		Assert.True(Shown("ModeSelect"));
		Run("OnBtnMode2Click");
		Assert.Equal(GameManager.FastGameMode, PlayerPrefs.GetInt("GameMode"));
		Assert.True(Shown("PlayerSelect"));
		// A down click fills seat 1, and player 2's name is typed and then cleared, so it falls
		// back to 'Jogador 2'. Player 1 is named Ana before the game starts one second later.
		Run("OnBtnChangePlayerDownClick 1", "type 2 Bo", "type 2 ", "type 1 Ana", "OnBtnStartGameClick", "wait 1");
		Assert.Equal(2, PlayerPrefs.GetInt("Players"));
		Assert.Equal("Ana", PlayerPrefs.GetString("Player1Name"));
		Assert.Equal("Jogador 2", PlayerPrefs.GetString("Player2Name"));
		Assert.True(Game.started && Game.canvasNormal.activeSelf);
		Assert.Equal(new[] { "Train Player 1", "Train Player 2" }, Game.trains.Select(t => t.name));
		// Both trains start at waypoint 68, and each popup close passes the turn from 0 to 1 and
		// back to 0.
		Assert.Equal(68, Train.GetCurrentWaypointIndex());
		Assert.True(Shown("EmptyHousePopup"));
		Run("ClosePopup");
		Assert.Equal(1, Game.currentPlayer);
		Assert.Equal(68, Train.GetCurrentWaypointIndex());
		Assert.True(Shown("EmptyHousePopup"));
		Run("ClosePopup");
		Assert.Equal(0, Game.currentPlayer);
		Assert.Equal("Ana gire a roleta", Text("RoulettePlayer"));
	}

	[Fact]
	public void SeatsWrapStayContiguousAndReset()
	{
		Run("OnBtnBeginClick", "OnBtnMode1Click");
		Assert.Equal(GameManager.CompleteGameMode, PlayerPrefs.GetInt("GameMode"));
		// Seat 0 wraps and never empties, so up from Character 1 gives Character 5 and down from 5
		// gives 1.
		Run("OnBtnChangePlayerUpClick 0");
		Assert.Equal("Character 5", Seats[0]);
		Run("OnBtnChangePlayerDownClick 0");
		Assert.Equal("Character 1", Seats[0]);
		// A down click on seat 2 does nothing while seat 1 is empty, which keeps the filled seats
		// contiguous.
		Run("OnBtnChangePlayerDownClick 2");
		Assert.Null(Seats[2]);
		// Down clicks fill seats 1 and 2 with Character 1, and then an up click wraps seat 1 to
		// Character 5.
		Run("OnBtnChangePlayerDownClick 1", "OnBtnChangePlayerDownClick 2", "OnBtnChangePlayerUpClick 1");
		Assert.Equal(new[] { "Character 1", "Character 5", "Character 1", null }, Seats);
		Assert.False(Menu.playerDisables[1].activeSelf);
		Assert.True(Menu.inputFields[2].interactable && !Menu.inputFields[3].interactable);
		Assert.Equal(Menu.colors[3], Menu.playerColors[2].color);
		// Seat 3 passes through Characters 1 to 5, and the sixth down click empties it again.
		for (int i = 0; i < 6; i++) Run("OnBtnChangePlayerDownClick 3");
		Assert.Null(Seats[3]);
		// Going back clears every seat except the first to null and turns every playerDisables
		// object back on.
		Run("OnBtnSelectionBackClick");
		Assert.Equal(new[] { "Character 1", null, null, null }, Seats);
		Assert.True(Menu.playerDisables.All(d => d.activeSelf));
		Run("OnBtnMode1Click", "OnBtnChangePlayerDownClick 1", "OnBtnChangePlayerDownClick 2", "type 3 Bia");
		Menu.OnBtnStartGameClick();
		Assert.True(Menu.loading.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("Players"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player3"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player4"));
		// A seat left unnamed falls back to 'Jogador' plus its number.
		Assert.Equal(new[] { "Jogador 1", "Bia", "Jogador 4" }, new[] { 1, 3, 4 }.Select(i => PlayerPrefs.GetString("Player" + i + "Name")));
	}

	[Fact]
	public void EscapeInTheMenuQuits()
	{
		// Escape on the menu quits, logs the exit event and plays the action feedback sound.
		Run("key Escape");
		Assert.True(host.Quit);
		Assert.Contains("btnVoltar_sair_jogo", log.ToString());
		Assert.NotNull(Audio("actionFeedback"));
	}

	[Fact]
	public void HoverSetsTheHandCursorAndLeavingResetsIt()
	{
		// Hovering sets each scene's own hand cursor texture, and leaving restores that scene's
		// default one.
		Run("SetHandCursor");
		Assert.Equal(Menu.cursorMouseOver, Engine.CursorTexture);
		Run("SetNormalCursor");
		Assert.Equal(Menu.cursorDefault, Engine.CursorTexture);
		StartGame(1);
		Run("SetHandCursor");
		Assert.Equal(Game.cursorMouseOver, Engine.CursorTexture);
		Run("SetNormalCursor");
		Assert.Equal(Game.cursorDefault, Engine.CursorTexture);
	}

	[Fact]
	public void TheSoundtrackSwitchesPerSceneAndPersists()
	{
		// The same AudioSource survives the move to the game scene and back while switching
		// between the default and secondary clips. Only one PersistentSoundTrack exists after
		// returning to the menu.
		AudioSource Track() { return Object.FindObjectOfType<PersistentSoundTrack>().audioSource; }
		Assert.Equal("soundTrackDefault", Track().clip.name);
		AudioSource menuTrack = Track();
		StartGame(1);
		Assert.Same(menuTrack, Track());
		Assert.Equal("soundTrackSecondary", Track().clip.name);
		Assert.True(Track().isPlaying);
		Run("key Escape", "ConfirmClick");
		Assert.NotNull(Menu);
		Assert.Equal("soundTrackDefault", Track().clip.name);
		Assert.Single(Engine.Components<PersistentSoundTrack>());
	}
}
