/*
 * Tests drive the menu controller through clicks: each click builds a fresh button aimed at the
 * controller's GameObject, with a handler name and a message, and hands it to Engine.Click. The
 * constructor starts a host with Play.Profile and then wires every panel, label, checkbox set and
 * row prefab by hand. Each panel carries FadeIn and FadeOut clips, so a test can tell which fade a
 * handler started. Results are read back from Play.Data and from the controller's own fields right
 * after the clicks.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// GUIfunctions, the fading menu controller, beside the Menu scene's GameData: its panels fade
/// with FadeIn and FadeOut clips.
/// </summary>
public class FadeTests
{
	/// <summary>
	/// The controller under test; xUnit makes a new FadeTests for each test, so each test gets its
	/// own controller and host.
	/// </summary>
	GUIfunctions m_Fades;
	/// <summary>
	/// Kept for the one test that feeds script commands to the host through Play.Run.
	/// </summary>
	Host m_Host;

	/// <summary>
	/// The panel is made a child of the controller, and both clips are added so that
	/// animation.IsPlaying can be asserted on either fade.
	/// </summary>
	GameObject Panel( string sName )
	{
		GameObject go = new GameObject( sName );
		go.transform.parent = m_Fades.transform;
		Animation a = go.AddComponent<Animation>();
		a.AddClip( new AnimationClip(), "FadeIn" );
		a.AddClip( new AnimationClip(), "FadeOut" );
		return go;
	}

	/// <summary>
	/// Each checkbox sits on its own unparented GameObject; the count sets which indices a handler
	/// may check, for example four score boxes so that index 3 exists.
	/// </summary>
	UICheckbox[] Boxes( int iCount )
	{
		UICheckbox[] boxes = new UICheckbox[iCount];
		for( int i = 0; i < iCount; i++ ) boxes[i] = new GameObject( "Box" ).AddComponent<UICheckbox>();
		return boxes;
	}

	/// <summary>
	/// functionName names the controller's handler and Message is its argument, as the clicks below
	/// pair them, for example SelectOpponent with HUMAN.
	/// </summary>
	UIButtonMessage_seldatix Button( string sFunction, string sMessage )
	{
		UIButtonMessage_seldatix b = new GameObject( "Button" ).AddComponent<UIButtonMessage_seldatix>();
		b.target = m_Fades.gameObject;
		b.functionName = sFunction;
		b.Message = sMessage;
		return b;
	}

	/// <summary>
	/// The frame after the click lets that frame's updates run before the test asserts; tests that
	/// call Engine.Click directly check the state straight after the click instead.
	/// </summary>
	void Click( string sFunction, string sMessage )
	{
		Engine.Click( Button( sFunction, sMessage ).gameObject );
		Engine.Frame();
	}

	// Alice is made and chosen in the Menu first; then the fading controller is built.
	public FadeTests()
	{
		m_Host = Play.Start( Play.Profile );
		m_Fades = new GameObject( "Fades" ).AddComponent<GUIfunctions>();
		m_Fades.m_goMainPanel = Panel( "Main" );
		m_Fades.m_goCreateProfile = Panel( "Create" );
		m_Fades.m_goSelectSecondProfile = Panel( "SecondList" );
		m_Fades.m_goDifficulty = Panel( "Difficulty" );
		m_Fades.m_goPlayerSelectionNext = Panel( "Next" );
		m_Fades.m_goPanelsToDeactivate = new[] { m_Fades.m_goMainPanel, m_Fades.m_goCreateProfile, m_Fades.m_goSelectSecondProfile, m_Fades.m_goDifficulty };
		// Type finds this label by its name through GameObject.Find, so no other object may be
		// called InputName.
		new GameObject( "InputName" ).AddComponent<UILabel>().transform.parent = m_Fades.m_goCreateProfile.transform;
		m_Fades.m_HumanPlayerLabel = new GameObject( "Human" ).AddComponent<UILabel>();
		m_Fades.m_LabelScoreName = new GameObject( "Names" ).AddComponent<UILabel>();
		m_Fades.m_LabelScoreScore = new GameObject( "Scores" ).AddComponent<UILabel>();
		m_Fades.m_GameModeCheckboxes = Boxes( 3 );
		m_Fades.m_OpponentCheckboxes = Boxes( 2 );
		m_Fades.m_DifficultyCheckboxes = Boxes( 3 );
		m_Fades.m_ScoreGMS = Boxes( 3 );
		m_Fades.m_ScoreDiffs = Boxes( 4 );
		// Both row prefabs are the Menu scene's single profile row, so main and second-player rows
		// are built from the same prefab.
		m_Fades.m_PrefabProfileSelectionRow = Play.Menu.m_PrefabProfileSelectionRow;
		m_Fades.m_PrefabSecondProfileSelectionRow = Play.Menu.m_PrefabProfileSelectionRow;
		m_Fades.m_RootProfileSelection = new GameObject( "Rows" );
		m_Fades.m_RootSecondProfileSelection = new GameObject( "SecondRows" );
		// The create button starts with the message Main; the human-game test checks that it is
		// switched to Second.
		m_Fades.m_ProfileCreateButton = Button( "CreateAndSelect", "Main" );
	}

	/// <summary>
	/// The text set here is the name that CreateAndSelect takes for the new profile, as the Carol
	/// and Bob tests show.
	/// </summary>
	void Type( string sName ) { GameObject.Find( "InputName" ).GetComponent<UILabel>().text = sName; }

	[Fact]
	public void UpdateRunsBeforeAnyHandlerHasFoundGameData()
	{
		// One frame with no click; the controller's update must run without logging anything to
		// Engine.Errors.
		Engine.Frame();
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void CreatingAProfileAsMainSelectsItAndFadesToTheMainMenu()
	{
		Type( "Carol" );
		// No frame follows this click, so the profile and both fades are already set by the click
		// alone.
		Engine.Click( m_Fades.m_ProfileCreateButton.gameObject );
		Assert.Equal( "Carol", Play.Data.GetCurrentPlayerProfile().m_sName );
		Assert.True( m_Fades.m_goMainPanel.animation.IsPlaying( "FadeIn" ) );
		Assert.True( m_Fades.m_goCreateProfile.animation.IsPlaying( "FadeOut" ) );
		// A row made while picking the main profile is a main-profile row: a click on it stays
		// on the list.
		GUIProfileRow row = m_Fades.m_ProfileRows[0];
		Assert.False( row.m_bSecondProfile );
		Engine.Click( row.m_ButtonMessage_Select.gameObject );
		Assert.False( Play.Menu.m_goPlayPanel.active );
	}

	[Fact]
	public void AHumanGameWithNoSecondPlayerCreatesOneAndThenLoads()
	{
		// With a human opponent and only Alice stored, loading does not start the level but fades
		// in the create panel with the button switched to Second.
		Click( "SelectOpponent", "HUMAN" );
		Click( "LoadLevel", null );
		Assert.True( m_Fades.m_goCreateProfile.animation.IsPlaying( "FadeIn" ) );
		Assert.Equal( "Second", m_Fades.m_ProfileCreateButton.Message );
		Type( "Bob" );
		Engine.Click( m_Fades.m_ProfileCreateButton.gameObject );
		// Bob becomes the second player while Alice stays the current profile, and the next load
		// finds the Game object.
		Assert.Equal( "Bob", Play.Data.GetSecondPlayer().m_sName );
		Assert.Equal( "Alice", Play.Data.GetCurrentPlayerProfile().m_sName );
		Click( "LoadLevel", null );
		Assert.NotNull( GameObject.Find( "Game" ) );
	}

	[Fact]
	public void TheProfileListChecksTheMainProfileOrTheSecondPlayer()
	{
		// Alice is stored, but no row is built yet.
		Click( "SetActiveProfile", "true" );
		Click( "CreateProfileRows", null );
		Click( "SetActiveProfile", "false" );
		GUIProfileRow row = m_Fades.m_ProfileRows[0];
		Assert.False( row.m_Checkbox.isChecked );
		Assert.False( row.m_goDelButton.active );
		Assert.True( m_Fades.m_goPlayerSelectionNext.active );
		Click( "SetActiveProfile", "true" );
		Assert.True( row.m_Checkbox.isChecked );
		Assert.True( row.m_goDelButton.active );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void OpponentNextGoesToTheSecondPlayerListOrToTheDifficulty()
	{
		// Bob is created and selected through the host's script, so Alice is the only other
		// profile to offer as a second player.
		Play.Run( m_Host, "click ShowCreateProfile", "type Bob", "click CreateAndSelect" );
		// Hard is the third of the three difficulty boxes, so index 2 must end up checked.
		Click( "SelectDifficulty", "Hard" );
		// Index 1 is the human opponent box, the same one that HUMAN checks in the settings test.
		m_Fades.m_OpponentCheckboxes[1].isChecked = true;
		Click( "OpponentNext", null );
		Assert.True( m_Fades.m_goSelectSecondProfile.animation.IsPlaying( "FadeIn" ) );
		Assert.Equal( new[] { "Alice" }, m_Fades.m_SecondProfileRows.ConvertAll( r => r.m_ProfilenameLabel.text ) );
		m_Fades.m_OpponentCheckboxes[1].isChecked = false;
		Click( "OpponentNext", null );
		Assert.True( m_Fades.m_goDifficulty.animation.IsPlaying( "FadeIn" ) );
		Assert.True( m_Fades.m_DifficultyCheckboxes[2].isChecked );
	}

	[Fact]
	public void SettingsAndScoreFilterCheckTheirBoxes()
	{
		// FullBoard checks the second game-mode box and HUMAN the second opponent box, giving the
		// two patterns asserted below.
		Click( "SelectGameMode", "FullBoard" );
		Click( "SelectOpponent", "HUMAN" );
		Click( "SetCurrentGamemode", null );
		Click( "SetCurrentOpponent", null );
		Assert.Equal( new[] { false, true, false }, System.Array.ConvertAll( m_Fades.m_GameModeCheckboxes, b => b.isChecked ) );
		Assert.Equal( new[] { false, true }, System.Array.ConvertAll( m_Fades.m_OpponentCheckboxes, b => b.isChecked ) );
		// Alice's score of 70 is listed once the filter is human and fullboard; the human filter
		// is the fourth of the four score boxes.
		Play.Data.SetScore( "Alice", 70 );
		Click( "ChangeScoreDiff", "human" );
		Click( "ChangeScoreGameMode", "fullboard" );
		Assert.Equal( new[] { false, false, false, true }, System.Array.ConvertAll( m_Fades.m_ScoreDiffs, b => b.isChecked ) );
		Assert.Equal( "Alice\n", m_Fades.m_LabelScoreName.text );
		// The switch handler copies its message onto the create button, which decides later
		// whether a new profile is the main one or the second player.
		Click( "SwitchPlayerCreateButton", "Second" );
		Assert.Equal( "Second", m_Fades.m_ProfileCreateButton.Message );
	}
}
