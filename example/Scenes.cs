/*
 * Builds the Menu and Level scenes in code. Make creates and parents objects. Button and Message
 * attach UIButtonMessage_seldatix components whose functionName and Message are what Host's click
 * command matches, and Boxes wires checkboxes into radio groups. Objects passed to Engine.Prefab
 * are left out of the scene, and serve as templates. Each scene runs while the Engine is still
 * loading it, so no Awake runs until the whole graph is built; panels are hidden with
 * SetActiveRecursively only after their references are wired.
 */
using UnityEngine;

/// <summary>
/// The two scenes, built in code the way the Unity scene files would hold them: which objects
/// exist, their names, components and wiring. Panels are the objects whose names start with "Panel".
/// </summary>
public static class Scenes
{
	static GameObject Make( string sName, GameObject goParent )
	{
		GameObject go = new GameObject( sName );
		if( goParent != null )
		{
			go.transform.parent = goParent.transform;
		}
		return go;
	}

	/// <summary>
	/// The object is named "Button function message", with a trailing space when the message is
	/// null. Host matches buttons by functionName and Message, not by this name.
	/// </summary>
	static UIButtonMessage_seldatix Button( GameObject goParent, GameObject goTarget, string sFunction, string sMessage )
	{
		return Message( Make( "Button " + sFunction + " " + sMessage, goParent ), goTarget, sFunction, sMessage );
	}

	// One more message for a click on GO; a click sends each in the order they were added.
	static UIButtonMessage_seldatix Message( GameObject go, GameObject goTarget, string sFunction, string sMessage )
	{
		// Several of these can sit on one object. Engine.Send calls OnClick on each component in
		// the order it was added, so the messages fire in that order.
		UIButtonMessage_seldatix b = go.AddComponent<UIButtonMessage_seldatix>();
		b.target = goTarget;
		b.functionName = sFunction;
		b.Message = sMessage;
		return b;
	}

	static UILabel Label( GameObject goParent, string sName, string sText )
	{
		UILabel l = Make( sName, goParent ).AddComponent<UILabel>();
		l.text = sText;
		return l;
	}

	// A radio group of checkboxes, one for each message, each its own button; boxes follow the enum order.
	static UICheckbox[] Boxes( GameObject goParent, GameObject goTarget, string sFunction, params string[] sMessages )
	{
		// The group root takes the function's name and each box takes its message's name, so Show
		// lists checked boxes by names such as "Classic".
		GameObject goRoot = Make( sFunction, goParent );
		UICheckbox[] boxes = new UICheckbox[sMessages.Length];
		for( int i = 0; i < sMessages.Length; i++ )
		{
			boxes[i] = Make( sMessages[i], goRoot ).AddComponent<UICheckbox>();
			// Sharing the root makes a click check this box and uncheck its siblings.
			boxes[i].radioButtonRoot = goRoot.transform;
			// The message sits on the checkbox's own object, so one click both checks the box and
			// sends, for example, SelectGameMode with "FullBoard".
			Message( boxes[i].gameObject, goTarget, sFunction, sMessages[i] );
		}
		return boxes;
	}

	public static void Menu()
	{
		GameObject goGameData = Make( "GameData", null );
		goGameData.AddComponent<GameData>().m_HitWoodClips = new AudioClip[] { new AudioClip( "HitWood1" ), new AudioClip( "HitWood2" ), new AudioClip( "HitWood3" ) };
		// GameData is kept out of the scene itself and reaches LoadMenuStuff only through
		// m_goLoads.
		Engine.Prefab( goGameData );

		Make( "LoadMenuStuff", null ).AddComponent<LoadMenuStuff>().m_goLoads = new GameObject[] { goGameData };

		GameObject goGUI = Make( "newGUI", null );
		GUIFunk gui = goGUI.AddComponent<GUIFunk>();

		GameObject goCreate = Make( "PanelCreateProfile", goGUI );
		Label( goCreate, "Title", "Type your name" );
		Label( goCreate, "InputName", "" );
		// A null message, so Host matches it with "click CreateAndSelect" and no third word.
		Button( goCreate, goGUI, "CreateAndSelect", null );

		// NGUI's own tweens opened the profile list in the scene; here it is a panel of its own that
		// stays shown.
		GameObject goTable = Make( "PanelProfiles", null );
		goTable.AddComponent<UITable>();
		// Opening the list for the main profile or for the second player also rebuilds it.
		foreach( string s in new[] { "true", "false" } ) Message( Button( goTable, goGUI, "SelectMainProfile", s ).gameObject, goGUI, "CreateProfileRows", null );
		Button( goTable, goGUI, "ShowCreateProfile", null );

		GameObject goMain = Make( "PanelMain", goGUI );
		Button( goMain, goGUI, "SetCurrentPlayScreenStuff", null );
		GameObject goGameCenter = Button( goMain, goGUI, "ShowGameCenter", null ).gameObject;

		GameObject goPlay = Make( "PanelPlay", goGUI );
		gui.m_HumanPlayerLabel = Label( goPlay, "HumanLabel", "Human" );
		// The entries follow the message order, so index 0 is Classic, index 1 is FullBoard and
		// index 2 is 100Stones; the other two groups work the same way.
		gui.m_GameModeCheckboxes = Boxes( goPlay, goGUI, "SelectGameMode", "Classic", "FullBoard", "100Stones" );
		gui.m_OpponentCheckboxes = Boxes( goPlay, goGUI, "SelectOpponent", "CPU", "HUMAN" );
		gui.m_DifficultyCheckboxes = Boxes( goPlay, goGUI, "SelectDifficulty", "Easy", "Medium", "Hard" );
		Button( goPlay, goGUI, "LoadLevel", null );

		// The score table and the instructions likewise stay shown.
		GameObject goScores = Make( "PanelScores", null );
		gui.m_LabelScoreName = Label( goScores, "ScoreNames", "" );
		gui.m_LabelScoreScore = Label( goScores, "ScoreScores", "" );
		foreach( string s in new[] { "easy", "medium", "hard", "human" } ) Button( goScores, goGUI, "ChangeScoreDiff", s );
		foreach( string s in new[] { "classic", "fullboard", "100stones" } ) Button( goScores, goGUI, "ChangeScoreGameMode", s );

		GameObject goInstructions = Make( "PanelInstructions", null );
		gui.m_InsctructionScrolls = new GameObject[3];
		for( int i = 0; i < 3; i++ )
		{
			gui.m_InsctructionScrolls[i] = Make( "Scroll" + ( i + 1 ), goInstructions );
			Label( gui.m_InsctructionScrolls[i], "Page" + ( i + 1 ), "Instructions, page " + ( i + 1 ) );
		}
		gui.m_DragPanel = Make( "DragPanel", goInstructions ).AddComponent<UIDraggablePanel>();
		Button( goInstructions, goGUI, "DeactivateInstruktionScrolls", null );

		gui.m_goCreateProfile = goCreate;
		gui.m_RootProfileSelection = goTable;
		gui.m_goMainPanel = goMain;
		gui.m_goPlayPanel = goPlay;
		gui.m_GameCenterButton = goGameCenter;
		// Only the create, main and play panels go in this list; the profile list, scores and
		// instructions are roots outside newGUI.
		gui.m_goPanelsToDeactivate = new GameObject[] { goCreate, goMain, goPlay };
		// Hides these panels and their children, so Show leaves out their labels. Host's click
		// still reaches their buttons.
		goCreate.SetActiveRecursively( false );
		goPlay.SetActiveRecursively( false );
		// The row template is built last and turned into a prefab, so it never appears among the
		// Menu's scene objects.
		gui.m_PrefabProfileSelectionRow = ProfileRow();

		GameObject goBoard = Make( "Board", null );
		GameObject goCamera = Make( "Main Camera", null );
		goCamera.AddComponent<Camera>();
		MouseOrbit orbit = goCamera.AddComponent<MouseOrbit>();
		// The Menu camera orbits the board on its own, pitched 30 degrees.
		orbit.m_bAutoRotate = true;
		orbit.m_tTarget = goBoard.transform;
		goCamera.transform.rotation = Quaternion.Euler( 30, 0, 0 );
	}

	// The profile-row prefab: its buttons call SelectProfile and DelProfile on the row.
	static GameObject ProfileRow()
	{
		GameObject goRow = Make( "ProfileRow", null );
		GUIProfileRow row = goRow.AddComponent<GUIProfileRow>();
		row.m_UItable = goRow.AddComponent<UITable>();
		row.m_Checkbox = Make( "Selected", goRow ).AddComponent<UICheckbox>();
		row.m_ProfilenameLabel = Label( goRow, "Name", "" );
		// Both row buttons target the row itself, so their messages go to GUIProfileRow rather
		// than to the Menu's GUIFunk.
		row.m_ButtonMessage_Select = Button( goRow, goRow, "SelectProfile", null );
		row.m_ButtonMessage_Del = Button( goRow, goRow, "DelProfile", null );
		row.m_goDelButton = row.m_ButtonMessage_Del.gameObject;
		// Marks the row and all its children as prefab, so the template is never found or sent
		// messages; only copies made from it are live.
		Engine.Prefab( goRow );
		return goRow;
	}

	public static void Level( bool bLetThemPlay )
	{
		GameObject goBall = Make( "Ball", null );
		Ball ball = goBall.AddComponent<Ball>();
		ball.m_Renderer = goBall.AddComponent<Renderer>();
		ball.m_AudioSource = goBall.AddComponent<AudioSource>();
		ball.m_RigidBody = goBall.AddComponent<Rigidbody>();
		// Uses the default 1 by 1 by 1 box.
		goBall.AddComponent<BoxCollider>();
		Engine.Prefab( goBall );
		GameObject goParticle = Make( "WinParticle", null );
		Engine.Prefab( goParticle );

		GameObject goGame = Make( "Game", null );
		Game game = goGame.AddComponent<Game>();
		// CylinderKI shares the Game object, so messages sent to that object reach both
		// components.
		goGame.AddComponent<CylinderKI>();
		game.m_goBallPrefab = goBall;
		game.m_goWinParticle = goParticle;
		game.m_MatWood = new Material( "Wood" );
		game.m_MatDarkWood = new Material( "DarkWood" );
		game.m_MatToAnimate = new Material( "BoardGlow" );
		// With the host's --self-play flag, this is true.
		game.m_bLetThemPlay = bLetThemPlay;

		GameObject goBoard = Make( "Board", null );
		Engine.Prefab( goBoard );
		GameObject goPeg = Make( "Peg", null );
		goPeg.AddComponent<Cylinder>();
		BoxCollider pegCollider = goPeg.AddComponent<BoxCollider>();
		// The peg's box is 1 by 4 by 1, centred 2 units up, so it spans heights 0 to 4 above the
		// peg; Host aims at the top of this box.
		pegCollider.size = new Vector3( 1, 4, 1 );
		pegCollider.center = new Vector3( 0, 2, 0 );
		Engine.Prefab( goPeg );
		BuildLevel build = Make( "BuildLevel", null ).AddComponent<BuildLevel>();
		build.m_goBoard = goBoard;
		build.m_goCylinder = goPeg;
		// The board is built during the scene load, before any Awake has run on this scene's
		// objects.
		build.CreateBoard();

		GameObject goCamera = Make( "Main Camera", null );
		goCamera.AddComponent<Camera>();
		goCamera.AddComponent<MouseOrbit>();
		// The Level camera looks nearly straight down, at 80 degrees, so peg tops project well
		// onto the screen.
		goCamera.transform.rotation = Quaternion.Euler( 80, 0, 0 );

		GameObject goHUD = Make( "HUD", null );
		InGameGUIfunc hud = goHUD.AddComponent<InGameGUIfunc>();
		hud.m_GameGUI = Make( "PanelGame", goHUD );
		hud.m_LabelLeft = Label( hud.m_GameGUI, "LabelLeft", "" );
		hud.m_LabelRight = Label( hud.m_GameGUI, "LabelRight", "" );
		hud.m_LabelTurn = Label( hud.m_GameGUI, "LabelTurn", "" );
		// The two pause buttons differ only by message, so Host uses "click PauseGame true" or
		// "click PauseGame false".
		Button( hud.m_GameGUI, goHUD, "PauseGame", "true" );
		Button( hud.m_GameGUI, goHUD, "PauseGame", "false" );
		hud.m_GameOver = Make( "PanelGameOver", goHUD );
		hud.m_LabelGameOver = Label( hud.m_GameOver, "LabelGameOver", "" );
		string[] sDiffs = { "Easy", "Medium", "Hard", "Human" };
		for( int i = 0; i < 4; i++ )
		{
			// Fills slots 0 to 3 in the order Easy, Medium, Hard, Human. m_goGameOverDiffs must
			// already hold an array of at least four entries.
			hud.m_goGameOverDiffs[i] = Label( hud.m_GameOver, "Difficulty" + sDiffs[i], sDiffs[i] ).gameObject;
		}
		Button( hud.m_GameOver, goHUD, "PlayAgain", null );
		Button( hud.m_GameOver, goHUD, "BackToMenu", null );
		// The game-over panel starts hidden, along with its labels and buttons.
		hud.m_GameOver.SetActiveRecursively( false );
	}
}
