/*
 * Drives the menu scene through Play's host with typed and clicked commands, or with a prefs file
 * read at start. It checks what GameData holds, what the menu rows and labels show, and what lands
 * in PlayerPrefs. Profiles are stored as one semicolon list of name, difficulty, mode and opponent
 * per profile. Selections are indices into that list, and scores sit under numbered keys.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Profile names in GameData's list order, which the stored selection indices point into.
	/// </summary>
	static string[] Names() { return Play.Data.m_PlayerProfile.Select( p => p.m_sName ).ToArray(); }
	/// <summary>
	/// Names as the menu's profile rows label them, for comparison with the data list.
	/// </summary>
	static string[] RowNames() { return Play.Menu.m_ProfileRows.Select( r => r.m_ProfilenameLabel.text ).ToArray(); }
	/// <summary>
	/// Single throws unless exactly one row carries the name, so duplicate or missing rows also
	/// fail the test.
	/// </summary>
	static bool Checked( string sName ) { return Play.Menu.m_ProfileRows.Single( r => r.m_ProfilenameLabel.text == sName ).m_Checkbox.isChecked; }

	[Fact]
	public void MenuStartMakesOneGameDataAndAsksForAProfile()
	{
		// No commands run, so the host starts with empty prefs and no profile.
		Host host = Play.Start();
		Assert.Single( Engine.Objects, go => go.GetComponent<GameData>() != null );
		Assert.Null( GameObject.Find( "LoadMenuStuff" ) );
		// -1 means no profile is selected, which is why the create panel opens first.
		Assert.Equal( -1, Play.Data.m_iSelectedProfile );
		Assert.StartsWith( "panels: PanelCreateProfile", host.Show() );
		Assert.True( GameCenterBinding.isPlayerAuthenticated() );
		// Back in the Menu with GameData kept, LoadMenuStuff makes no second one.
		Application.LoadLevel( "Menu" );
		// The short wait lets the reloaded scene run its start code before the count.
		Play.Run( host, "wait 0.1" );
		Assert.Single( Engine.Objects, go => go.GetComponent<GameData>() != null );
	}

	[Fact]
	public void ProfilesSelectionsAndScoresComeBackFromPlayerPrefs()
	{
		string sFile = Path.GetTempFileName();
		// Each line holds a key, a type letter and a value. A's fields 2;1;1 read as hard, full
		// board and human. Selection 1 makes B the main player and 0 makes A the second. Score key
		// 2 is left out, so C under key 3 is never read.
		File.WriteAllText( sFile, "Conn43DPlayerProfiles\ts\tProfile;A;2;1;1;Profile;B;;;;Profile\nConn43DSelPlayerPP\ti\t1\nConn43DSelPlayerSPP\ti\t0\n"
			+ "Conn43DPlayerScore_0\ts\tA;50;2;1\nConn43DPlayerScore_1\ts\tB;90;2;1\nConn43DPlayerScore_3\ts\tC;70;2;1\n" );
		// Starts from the file's prefs instead of the empty ones Play.Start uses.
		Host host = new Host( sFile, false );
		PlayerProfile a = Play.Data.m_PlayerProfile[0], b = Play.Data.m_PlayerProfile[1];
		Assert.Equal( ( Game.Difficultiy.hard, Game.GameMode.fullboard, Game.Opponent.Human ), ( a.m_iDifficulti, a.m_iGameMode, a.m_iOpponent ) );
		// Empty fields keep the defaults; a trailing "Profile" is a profile of its own.
		Assert.Equal( ( Game.Difficultiy.normal, Game.GameMode.classic, Game.Opponent.CPU ), ( b.m_iDifficulti, b.m_iGameMode, b.m_iOpponent ) );
		Assert.Equal( 3, Play.Data.m_PlayerProfile.Count );
		// The stored indices pick by list position: 1 is B and 0 is A.
		Assert.Equal( ( "B", "A" ), ( Play.Data.GetCurrentPlayerProfile().m_sName, Play.Data.GetSecondPlayer().m_sName ) );
		Assert.Equal( 3, Play.Menu.m_ProfileRows.Count );
		Assert.True( Checked( "B" ) );
		// Scores stop at the first missing index and come highest first.
		Assert.Equal( new[] { 90, 50 }, Play.Data.m_PlayerScores.Select( s => s.m_iScore ) );
		// With a profile already selected, the create panel isn't shown at start.
		Assert.DoesNotContain( "PanelCreateProfile", host.Show() );
		File.Delete( sFile );
	}

	[Fact]
	public void CreatingAProfileAsMainOrAsSecondPlayer()
	{
		// Alice is typed and created, and becomes the main profile at once.
		Host host = Play.Start( Play.Profile );
		Assert.Equal( "Alice", Play.Data.GetCurrentPlayerProfile().m_sName );
		Assert.Contains( "Profile;Alice;", PlayerPrefs.GetString( "Conn43DPlayerProfiles" ) );
		Assert.StartsWith( "panels: PanelProfiles, PanelMain", host.Show() );
		// A human game with no second player asks for one first.
		Play.Run( host, "click SelectOpponent HUMAN", "click LoadLevel" );
		Assert.StartsWith( "panels: PanelCreateProfile", host.Show() );
		Play.Run( host, "type Bob", "click CreateAndSelect" );
		// CreateAndSelect from that panel fills the second slot and leaves Alice as main.
		Assert.Equal( ( "Alice", "Bob" ), ( Play.Data.GetCurrentPlayerProfile().m_sName, Play.Data.GetSecondPlayer().m_sName ) );
		Assert.Contains( "PanelPlay", host.Show() );
		Assert.Equal( "Bob", Play.Menu.m_HumanPlayerLabel.text );
		Play.Run( host, "click LoadLevel", "wait 0.1" );
		// The second LoadLevel then loads the game scene.
		Assert.NotNull( GameObject.Find( "Game" ) );
	}

	[Fact]
	public void PickingAProfileChecksOnlyItsRow()
	{
		Host host = Play.Start( Play.Profile );
		// Each CreateAndSelect selects the new profile, so Bob is main until Alice is picked
		// again.
		Play.Run( host, "click ShowCreateProfile", "type Bob", "click CreateAndSelect", "click SelectProfile Alice" );
		Assert.Equal( "Alice", Play.Data.GetCurrentPlayerProfile().m_sName );
		Assert.True( Checked( "Alice" ) );
		Assert.False( Checked( "Bob" ) );
		// The second player's list leaves out the main profile; a pick from it goes to the play panel.
		Play.Run( host, "click SelectMainProfile false" );
		Assert.Equal( new[] { "Bob" }, RowNames() );
		Play.Run( host, "click SelectProfile Bob" );
		Assert.Equal( "Bob", Play.Data.GetSecondPlayer().m_sName );
		// The main profile can't also be the second player, so the call reports false.
		Assert.False( Play.Data.SetSecondPlayer( "Alice" ) );
		Assert.True( Play.Menu.m_goPlayPanel.active );
		Assert.Equal( "Bob", Play.Menu.m_HumanPlayerLabel.text );
	}

	[Fact]
	public void DeletingAProfileKeepsTheSelectionsOnTheSameProfiles()
	{
		// Each new profile becomes main, so C ends as main, with A, B and C at indices 0 to 2.
		Host host = Play.Start( "type A", "click CreateAndSelect", "click ShowCreateProfile", "type B", "click CreateAndSelect",
			"click ShowCreateProfile", "type C", "click CreateAndSelect" );
		Play.Data.SetSecondPlayer( "B" );
		// The wait gives the menu time to rebuild its rows after the delete.
		Play.Run( host, "click DelProfile A", "wait 0.3" );
		Assert.Equal( new[] { "B", "C" }, Names() );
		Assert.Equal( new[] { "B", "C" }, RowNames() );
		// 1;0;0 are the untouched defaults: normal difficulty, classic mode and CPU opponent.
		Assert.Equal( "Profile;B;1;0;0;Profile;C;1;0;0;", PlayerPrefs.GetString( "Conn43DPlayerProfiles" ) );
		Assert.Equal( ( "C", "B" ), ( Play.Data.GetCurrentPlayerProfile().m_sName, Play.Data.GetSecondPlayer().m_sName ) );
		// The indices shift down by one once A is gone: C moves from 2 to 1 and B from 1 to 0, so
		// the same profiles stay selected.
		Assert.Equal( ( 1, 0 ), ( PlayerPrefs.GetInt( "Conn43DSelPlayerPP" ), PlayerPrefs.GetInt( "Conn43DSelPlayerSPP" ) ) );
	}

	[Fact]
	public void ModeOpponentAndDifficultyAreStoredAndChecked()
	{
		Host host = Play.Start( Play.Profile );
		Play.Run( host, "click SetCurrentPlayScreenStuff" );
		// The four checked boxes are mode, opponent, difficulty and the main profile's row, in
		// that order; these are the defaults.
		Assert.EndsWith( "checked: Classic, CPU, Medium, Alice", host.Show() );
		// A click on a box checks it alone in its group.
		Play.Run( host, "click SelectGameMode 100Stones", "click SelectOpponent HUMAN", "click SelectDifficulty Easy" );
		Assert.EndsWith( "checked: 100Stones, HUMAN, Easy, Alice", host.Show() );
		PlayerProfile p = Play.Data.GetCurrentPlayerProfile();
		Assert.Equal( ( Game.GameMode.hundretballs, Game.Opponent.Human, Game.Difficultiy.easy ), ( p.m_iGameMode, p.m_iOpponent, p.m_iDifficulti ) );
		// Stored as difficulty;mode;opponent: easy is 0, hundred balls 2 and human 1.
		Assert.Equal( "Profile;Alice;0;2;1;", PlayerPrefs.GetString( "Conn43DPlayerProfiles" ) );
	}

	[Fact]
	public void HighScoresAreTenPerDifficultyAndModeHighestFirst()
	{
		Host host = Play.Start( Play.Profile );
		// Eleven CPU scores from 10 to 110, at the default medium difficulty and classic mode.
		for( int i = 1; i <= 11; i++ ) Play.Data.SetScore( "Alice", i * 10 );
		Play.Data.GetCurrentPlayerProfile().m_iOpponent = Game.Opponent.Human;
		// Against a human the score goes to a list of its own, not the medium one.
		Play.Data.SetScore( "Alice", 5 );
		Play.Run( host, "click ChangeScoreDiff medium", "click ChangeScoreGameMode classic" );
		// Ten are kept, so 10, the lowest, is dropped.
		Assert.Equal( "110\n100\n90\n80\n70\n60\n50\n40\n30\n20\n", Play.Menu.m_LabelScoreScore.text );
		Play.Run( host, "click ChangeScoreDiff human" );
		Assert.Equal( ( "Alice\n", "5\n" ), ( Play.Menu.m_LabelScoreName.text, Play.Menu.m_LabelScoreScore.text ) );
		Play.Run( host, "click ChangeScoreGameMode fullboard" );
		// No score was set in full board mode, so the list is empty.
		Assert.Equal( "", Play.Menu.m_LabelScoreScore.text );
		// Ten medium classic scores and one human score remain, and the dropped eleventh leaves no
		// key 11.
		Assert.False( PlayerPrefs.HasKey( "Conn43DPlayerScore_11" ) );
	}

	[Fact]
	public void GameCenterButtonShowsTheLeaderboardAndHidesOnAndroidOnly()
	{
		Host host = Play.Start( Play.Profile );
		GameObject goButton = Play.Menu.m_GameCenterButton;
		// Shown at start.
		Assert.True( goButton.active );
		Engine.SetPlatform( RuntimePlatform.Android );
		// Visibility follows the platform after a frame: hidden on Android and shown again on
		// iPhone.
		Play.Run( host, "wait 0.1" );
		Assert.False( goButton.active );
		Engine.SetPlatform( RuntimePlatform.IPhonePlayer );
		Play.Run( host, "wait 0.1" );
		Assert.True( goButton.active );
		// A score reported under that id shows up in what ShowGameCenter prints.
		GameCenterBinding.reportScore( 123456, "9_9" );
		Assert.Contains( "9_9: 123456", Play.Printed( host, "click ShowGameCenter" ) );
	}

	[Fact]
	public void ClosingTheInstructionsHidesTheScrollsAndResetsTheDragPanel()
	{
		Host host = Play.Start( Play.Profile );
		Transform drag = Play.Menu.m_DragPanel.transform;
		// Moved up so that the reset after closing can be seen.
		Vector3 v3Start = drag.position;
		drag.position += Vector3.up * 5;
		Play.Run( host, "click DeactivateInstruktionScrolls" );
		Assert.All( Play.Menu.m_InsctructionScrolls, go => Assert.False( go.active ) );
		// The scrolls are hidden at once, but the drag panel returns to its start only after a
		// frame.
		Assert.DoesNotContain( "Page1", host.Show() );
		Play.Run( host, "wait 0.1" );
		Assert.Equal( v3Start, drag.position );
	}

	[Fact]
	public void DisplaySettingsAreStoredAndApplied()
	{
		Play.Start( Play.Profile );
		GameData data = Play.Data;
		// With nothing stored, loading applies Fast and writes it back.
		data.LoadQuality();
		Assert.Equal( ( QualityLevel.Fast, (int)QualityLevel.Fast ), ( QualitySettings.currentLevel, PlayerPrefs.GetInt( "Conn43DQuality" ) ) );
		data.SetQuality( QualityLevel.Beautiful );
		Assert.Equal( QualityLevel.Beautiful, QualitySettings.currentLevel );
		data.SetFullscreen( true );
		Assert.True( Screen.fullScreen );
		data.LoadRes();
		// Without a stored resolution, index 1 of the screen's list is applied and stored.
		Assert.Equal( ( Screen.resolutions[1].width, Screen.resolutions[1].height, 1 ), ( Screen.width, Screen.height, PlayerPrefs.GetInt( "Conn43DRes" ) ) );
		data.SetRes( 3 );
		Assert.Equal( ( Screen.resolutions[3].width, 3 ), ( Screen.width, PlayerPrefs.GetInt( "Conn43DRes" ) ) );
		// The fullscreen choice is kept under its own key as 1.
		Assert.Equal( 1, PlayerPrefs.GetInt( "FullScreen" ) );
	}
}
