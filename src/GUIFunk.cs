/*
 * Runs the menu screens with activation: button handlers map fixed strings to game mode, opponent
 * and difficulty in GameData, keep checkbox groups in step with the current profile, and build,
 * select and delete profile rows. Most handlers look up GameData by name when the field is null.
 * SetHumanPlayer, DelProfileRow, SelectPlayerProfile, CreateSingleProfileRow, DisplayRightScores
 * and LoadLevel use the field as is, so it must already be set. m_bSelectMainProfile switches
 * profile handling between choosing the main player and the second human player. GUIProfileRow
 * calls back into this class through GameData.m_GUIFunctions.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIFunk : MonoBehaviour 
{
	
	/// <summary>
	/// Null until a handler that checks it calls GetGameData, unless it is set in the inspector.
	/// </summary>
	public GameData                     m_GameData = null;
	
	public UILabel                      m_HumanPlayerLabel = null;
	public GameObject                   m_goCreateProfile = null;
	public GameObject                   m_goSelectProfile = null;
	public GameObject                   m_goSelectSecondProfile = null;
	public GameObject                   m_RootProfileSelection = null;
	public GameObject                   m_RootSecondProfileSelection = null;
	public GameObject                   m_PrefabProfileSelectionRow = null;
	public GameObject                   m_PrefabSecondProfileSelectionRow = null;
	public GameObject                   m_goMainPanel = null;
	public GameObject                   m_goPlayPanel = null;
	public UIDraggablePanel             m_DragPanel;
	public UILabel                      m_LabelScoreName;
	public UILabel                      m_LabelScoreScore;
	public Game.GameMode                m_ScoreGM;
	public Game.Difficultiy             m_ScoreDiff;
	public GameObject 					m_GameCenterButton;
	
	
	
	/// <summary>
	/// Each checkbox array is indexed by the int value of its enum, so the box order must match the
	/// enum order.
	/// </summary>
	public UICheckbox[]                 m_GameModeCheckboxes = new UICheckbox[3];
	public UICheckbox[]                 m_OpponentCheckboxes = new UICheckbox[2];
	public UICheckbox[]                 m_DifficultyCheckboxes = new UICheckbox[3];
	
	/// <summary>
	/// Hidden by PanelDeactivate before another panel is shown; with the default empty array
	/// nothing is hidden.
	/// </summary>
	public GameObject[]                 m_goPanelsToDeactivate = new GameObject[0];
	/// <summary>
	/// True while choosing the main player, false while choosing the second human player; the row
	/// builders and selection handlers read it.
	/// </summary>
	public bool                         m_bSelectMainProfile = true;
	
	/// <summary>
	/// Rows currently built under m_RootProfileSelection; the first row's m_UItable is the one
	/// flagged for repositioning.
	/// </summary>
	public List<GUIProfileRow>          m_ProfileRows = new List<GUIProfileRow>();
	public List<GUIProfileRow>          m_SecondProfileRows = new List<GUIProfileRow>();
	
	public GameObject[] 				m_InsctructionScrolls = new GameObject[3];
	
	void Start()
	{
	}
	
	/// <summary>
	/// Runs each frame, so on Android the Game Center button is hidden again every frame, and on
	/// every other platform it is shown again every frame.
	/// </summary>
	void Update()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			m_GameCenterButton.SetActiveRecursively( false );
		}
		else
		{
			m_GameCenterButton.SetActiveRecursively( true );
		}
	}
	
	/// <summary>
	/// Looks the object up by name on each call; without an object named GameData this fails with a
	/// null reference.
	/// </summary>
	void GetGameData()
	{
		m_GameData = GameObject.Find( "GameData" ).GetComponent< GameData >();
	}
	public void PanelDeactivate()
	{
		for( int i = 0; i < m_goPanelsToDeactivate.Length; i++ )
		{
			m_goPanelsToDeactivate[i].SetActiveRecursively( false );
		}
	}
	/// <summary>
	/// Matching is case-sensitive, and any string other than the three listed changes nothing.
	/// </summary>
	public void SelectGameMode( string sGameMode )
	{
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		if( sGameMode == "Classic" )
		{
			m_GameData.SetGameMode( Game.GameMode.classic );
		}
		else if( sGameMode == "FullBoard" )
		{
			m_GameData.SetGameMode( Game.GameMode.fullboard );
		}
		else if( sGameMode == "100Stones" )
		{
			m_GameData.SetGameMode( Game.GameMode.hundretballs );
		}
	}
	public void SelectOpponent( string sOpponent )
	{
		
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		if( sOpponent == "CPU" )
		{
			m_GameData.SetOpponent( Game.Opponent.CPU );
		}
		else if( sOpponent == "HUMAN" )
		{
			m_GameData.SetOpponent( Game.Opponent.Human );
		}
	}
	/// <summary>
	/// The "Medium" button maps to the normal difficulty.
	/// </summary>
	public void SelectDifficulty( string sDiff )
	{
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		if( sDiff == "Easy" )
		{
			m_GameData.SetDifficulti( Game.Difficultiy.easy );
		}
		else if( sDiff == "Medium" )
		{
			m_GameData.SetDifficulti( Game.Difficultiy.normal );
		}
		else if( sDiff == "Hard" )
		{
			m_GameData.SetDifficulti( Game.Difficultiy.hard );
		}
	}
	/// <summary>
	/// bool.Parse accepts "true" or "false" in any letter case and throws FormatException for any
	/// other string.
	/// </summary>
	public void SelectMainProfile( string State )
	{
		m_bSelectMainProfile = bool.Parse( State );
	}
	
	//Check all UICheckboxes according to profile-settings
	public void SetCurrentPlayScreenStuff()
	{
		SetCurrentGamemode();
		SetCurrentOpponent();
		SetCurrentDifficulty();
	}
	
	public void SetCurrentGamemode()
	{
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		// The box at the cast value is checked and all others are cleared; with three boxes and a
		// value of 1, box 1 is checked and boxes 0 and 2 are cleared.
		int iGM = (int)m_GameData.GetCurrentPlayerProfile().m_iGameMode;
		
		for( int i = 0; i < m_GameModeCheckboxes.Length; i++ )
		{
			if( i == iGM )
			{
				m_GameModeCheckboxes[i].isChecked = true;

			}
			else
			{
				m_GameModeCheckboxes[i].isChecked = false;
			}
		}
		
	}
	public void SetCurrentOpponent()
	{
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		int iOP = (int)m_GameData.GetCurrentPlayerProfile().m_iOpponent;
		
		for( int i = 0; i < m_OpponentCheckboxes.Length; i++ )
		{
			if( i == iOP )
			{
				m_OpponentCheckboxes[i].isChecked = true;

			}
			else
			{
				m_OpponentCheckboxes[i].isChecked = false;
			}
		}
		// The opponent label shows the second player's name, so it is refreshed together with the
		// checkboxes.
		SetHumanPlayer();
	}
	public void SetCurrentDifficulty()
	{
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		int iGM = (int)m_GameData.GetCurrentPlayerProfile().m_iDifficulti;
		
		for( int i = 0; i < m_DifficultyCheckboxes.Length; i++ )
		{
			if( i == iGM )
			{
				m_DifficultyCheckboxes[i].isChecked = true;

			}
			else
			{
				m_DifficultyCheckboxes[i].isChecked = false;
			}
		}
	}
	
	/// <summary>
	/// With no second player the label reads Human; otherwise it shows that profile's name.
	/// </summary>
	public void SetHumanPlayer()
	{
		PlayerProfile PP = m_GameData.GetSecondPlayer();
		
		if( PP == null )
		{
			m_HumanPlayerLabel.text = "Human";
		}
		else
		{
			m_HumanPlayerLabel.text = PP.m_sName;
		}
	}
	
	//Create Profile row with the int name
	public void CreateAndSelect( string sOption )
	{	
		// The name comes from the object named InputName; it is not checked here for being empty
		// or already in use.
		string name = GameObject.Find( "InputName" ).GetComponent< UILabel >().text;
		
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		PlayerProfile PP = new PlayerProfile();
		PP.m_sName = name;

		// Current panels are hidden first. A new main profile then leads to the main panel, and a
		// new second player leads to the play panel.
		PanelDeactivate();
		if( m_bSelectMainProfile )
		{	
			m_GameData.SetProfile( m_GameData.AddProfile( PP ) );
			m_goMainPanel.SetActiveRecursively( true );
		}
		else
		{
			m_GameData.SetSecondPlayer( m_GameData.AddProfile( PP ) );
			m_goPlayPanel.SetActiveRecursively( true );
			SetHumanPlayer();
		}
		// The rows, the new one among them, are rebuilt once the new profile is chosen, so the
		// checks and delete buttons follow it. In second-player mode the current player's row is
		// left out.
		CreateProfileRows();
	}
	
	

	/// <summary>
	/// Removes the profile from GameData by name first, then drops and destroys its row.
	/// </summary>
	public void DelProfileRow( GUIProfileRow PR, string sName )
	{
		m_GameData.DeleteProfile( sName );
		m_ProfileRows.Remove( PR );
		Destroy( PR.gameObject );
		
		if( m_ProfileRows.Count > 0 )
		{
			m_ProfileRows[0].m_UItable.repositionNow = true;
		}
		
		// Destroy takes effect only at the end of the frame, so the reposition above still lays
		// out the old row; Repos repeats it 0.2 s later, once the row is gone.
		Invoke( "Repos", 0.2f );
	}
	
	public void SelectPlayerProfile( string sProfileName, GUIProfileRow PR )
	{
		bool bPSetted = false;
	
		if( m_bSelectMainProfile )
		{
			// SetProfile returns whether the selection took effect, and the clicked row's check
			// mirrors that result.
			bool bSetted = m_GameData.SetProfile( sProfileName );
			PR.m_Checkbox.isChecked = bSetted; 
			bPSetted = bSetted;
		}
		else
		{
			bool bSetted = m_GameData.SetSecondPlayer( sProfileName );
			PR.m_Checkbox.isChecked = bSetted; 
			bPSetted = bSetted;
		}
		
		if( bPSetted ) 
		{
			for( int i = 0; i < m_ProfileRows.Count; i++ )
			{
				if( m_ProfileRows[i] != PR )
				{
					m_ProfileRows[i].m_Checkbox.isChecked = false;	
				}
			}
		}
		
		
		// The rebuild destroys PR along with the other rows, so the new rows take their checks
		// from the selection stored in GameData.
		CreateProfileRows();
	}
	
	public void Repos()
	{
		if( m_ProfileRows.Count > 0 )
		{
			m_ProfileRows[0].m_UItable.repositionNow = true;
		}
	}
	
	public void ShowCreateProfile()
	{
		PanelDeactivate();
		m_goCreateProfile.SetActiveRecursively( true );
	}
	
	/// <summary>
	/// Clearing before rebuilding keeps repeated calls from stacking rows; the result is one row
	/// per stored profile, minus any that CreateSingleProfileRow skips.
	/// </summary>
	public void CreateProfileRows()
	{
		
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		//kill all rows
		for( int i = 0; i < m_ProfileRows.Count; i++ )
		{
			Destroy( m_ProfileRows[i].gameObject );
		}
		m_ProfileRows.Clear();
		
		for( int i = 0; i < m_GameData.m_PlayerProfile.Count; i++ )
		{
			CreateSingleProfileRow(  m_GameData.m_PlayerProfile[i].m_sName );
		}
	}
	
	public void CreateSingleProfileRow( string sName )
	{
		// The match is by name, so every profile sharing the main player's name is left out.
		if( !m_bSelectMainProfile && sName == m_GameData.GetCurrentPlayerProfile().m_sName )
		return;

		GameObject PR = (GameObject)Instantiate( m_PrefabProfileSelectionRow );
		GUIProfileRow R = PR.GetComponent< GUIProfileRow >();
		
		R.AddProfileRow( sName, m_GameData, !m_bSelectMainProfile );
		m_ProfileRows.Add( R );
		
		// A row keeps its delete button only in main mode and only when it is not the current
		// player. Example: in main mode with A current and B stored, A loses its button and is
		// checked, while B keeps its button and stays unchecked.
		if( sName == m_GameData.GetCurrentPlayerProfile().m_sName || !m_bSelectMainProfile )
		{
			R.DisableDelButton();
			
			if( m_bSelectMainProfile )
			{
				if( sName == m_GameData.GetCurrentPlayerProfile().m_sName )
				{
					R.Check ( true );
				}
			}
			else
			{
				if( m_GameData.GetSecondPlayer() != null )
				{
					if( sName == m_GameData.GetSecondPlayer().m_sName )
					{
						R.Check ( true );
					}
				}
			}
		}
		
		
		// Parenting before Reposition lets the table place the new row at once; the first row's
		// table is also flagged.
		PR.transform.parent = m_RootProfileSelection.transform;
		m_RootProfileSelection.GetComponent< UITable >().repositionNow = true;
		m_RootProfileSelection.GetComponent< UITable >().Reposition();
		
		if( m_ProfileRows.Count > 0 )
		{
			m_ProfileRows[0].m_UItable.repositionNow = true;
		}
	}
	
	
	public void DeactivateInstruktionScrolls()
	{
		for( int i = 0; i < m_InsctructionScrolls.Length; i++ )
		{
			m_InsctructionScrolls[i].SetActiveRecursively( false );
		}
		
		// The drag panel is reset through Invoke after a short delay rather than inside this call.
		Invoke( "Reset", 0.01f );
	}
	
	public void Reset()
	{
		m_DragPanel.ResetPosition();
	}
    public void ShowGameCenter()
	{
        // When the player is not authenticated, this call only starts authentication, and a later
        // call shows the all-time leaderboard.
        if (GameCenterBinding.isPlayerAuthenticated())
		{
            GameCenterBinding.showLeaderboardWithTimeScope( GameCenterLeaderboardTimeScope.AllTime );
		}
        else
            GameCenterBinding.authenticateLocalPlayer();
    }
	
	/// <summary>
	/// Builds two newline-separated columns in list order, unsorted, one line for each score that
	/// matches both filters. Example: matching (P1,120) and (P2,80) give "P1\nP2\n" and
	/// "120\n80\n"; with no match both labels are empty.
	/// </summary>
	public void DisplayRightScores()
	{
		string names = string.Empty;
		string scores = string.Empty;
		List< PlayerScore > ps = m_GameData.m_PlayerScores;
		for( int i = 0; i < ps.Count; i++ )
		{
			if( ps[i].m_Difficultiy == m_ScoreDiff && ps[i].m_GameMode == m_ScoreGM )
			{
				names += ps[i].m_sName + "\n";
				scores += ps[i].m_iScore + "\n";
			}
		}
		m_LabelScoreName.text = names;
		m_LabelScoreScore.text = scores;
	}
	
	/// <summary>
	/// Keys are lower case here, unlike in SelectDifficulty, and "human" exists only as a score
	/// filter. An unknown string keeps the old filter but still redraws the list.
	/// </summary>
	public void ChangeScoreDiff( string Diff )
	{
		if( Diff == "easy" )
		{
			m_ScoreDiff = Game.Difficultiy.easy;
		}
		else if( Diff == "medium" )
		{
			m_ScoreDiff = Game.Difficultiy.normal;
		}
		else if( Diff == "hard" )
		{
			m_ScoreDiff = Game.Difficultiy.hard;
		}
		else if( Diff == "human" )
		{
			m_ScoreDiff = Game.Difficultiy.human;
		}
		
		DisplayRightScores();
	}
	public void ChangeScoreGameMode( string GM )
	{
		if( GM == "classic" )
		{
			m_ScoreGM = Game.GameMode.classic;
		}
		else if( GM == "fullboard" )
		{
			m_ScoreGM = Game.GameMode.fullboard;
		}
		else if( GM == "100stones" )
		{
			m_ScoreGM = Game.GameMode.hundretballs;
		}
		
		DisplayRightScores();
	}
	
	/// <summary>
	/// With a human opponent and no second player, the menu switches to second-player mode and
	/// opens profile creation instead of loading the Level scene.
	/// </summary>
	public void LoadLevel()
	{
		if( m_GameData.GetCurrentPlayerProfile().m_iOpponent == Game.Opponent.Human )
		{
			if( m_GameData.GetSecondPlayer() != null )
			{
				Application.LoadLevel( "Level" );
			}
			else
			{
				PanelDeactivate();
				SelectMainProfile( "false" );
				m_goCreateProfile.SetActiveRecursively( true );
			}	
		}
		else
		{
			Application.LoadLevel( "Level" );
		}
	}
	
	public static void SetPanelStatus( GameObject goPanel, bool bStatus )
	{
		goPanel.SetActiveRecursively( bStatus );
	}
}
