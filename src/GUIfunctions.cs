/*
 * Runs the same menu logic as GUIFunk, but panels fade through "FadeIn" and "FadeOut" animation
 * clips instead of being deactivated. While GameData reports no selected profile (-1), Update
 * keeps calling ShowCreateProfile. The second-player list is held separately in
 * m_SecondProfileRows and rebuilt by SetSecondActiveProfile. m_ProfileCreateButton's Message is
 * switched between "Main" and "Second", the option strings CreateAndSelect reads. The score view
 * checks its filter checkboxes and then filters GameData.m_PlayerScores.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIfunctions : MonoBehaviour 
{
	
	public UILabel      m_HumanPlayerLabel = null;
	public GameObject   m_PrefabProfileSelectionRow = null; //Create Profile rows later on to choose the player
	public GameObject   m_PrefabSecondProfileSelectionRow = null; //Create Profile rows later on to choose the player
	public GameObject   m_RootProfileSelection = null;
	public GameObject   m_RootSecondProfileSelection = null;
	public GameData     m_GameData = null;
	
	public GameObject 	m_goMainPanel = null;
	public GameObject   m_goCreateProfile = null;
	public GameObject   m_goSelectProfile = null;
	public GameObject   m_goSelectSecondProfile = null;
	public GameObject   m_goDifficulty = null;
	public GameObject   m_goPlayerSelectionCreateButton = null;
	public GameObject   m_goPlayerSelectionNext = null;
	public UILabel      m_LabelScoreName;
	public UILabel      m_LabelScoreScore;
	public Game.GameMode        m_ScoreGM;
	public Game.Difficultiy     m_ScoreDiff;
	
	public UIButtonMessage_seldatix m_ProfileCreateButton;
	public bool                 m_bSelectSecProf = false;
	
	public UICheckbox[]                 m_GameModeCheckboxes = new UICheckbox[3];
	public UICheckbox[]                 m_OpponentCheckboxes = new UICheckbox[2];
	public UICheckbox[]                 m_DifficultyCheckboxes = new UICheckbox[3];
	public List< GUIProfileRow >        m_ProfileRows = new List< GUIProfileRow >();
	public List< GUIProfileRow >        m_SecondProfileRows = new List< GUIProfileRow >();
	
	public GameObject[]                 m_goPanelsToDeactivate = new GameObject[0];
	
	public bool                         m_bSelectMainProfile = true;
	
	/// <summary>
	/// Score filter boxes, indexed by the int values of m_ScoreGM and m_ScoreDiff: three mode boxes
	/// and four difficulty boxes.
	/// </summary>
	public UICheckbox[]                 m_ScoreGMS = new UICheckbox[3];
	public UICheckbox[]                 m_ScoreDiffs = new UICheckbox[4];
	
	void GetGameData()
	{
		m_GameData = GameObject.Find( "GameData" ).GetComponent< GameData >();
	}
	
	/// <summary>
	/// The panels fade out but stay active, and each one needs an Animation holding a FadeOut clip.
	/// </summary>
	public void PanelDeactivate()
	{
		for( int i = 0; i < m_goPanelsToDeactivate.Length; i++ )
		{
			m_goPanelsToDeactivate[i].animation.enabled = true;
			m_goPanelsToDeactivate[i].animation.clip = m_goPanelsToDeactivate[i].animation.GetClip( "FadeOut" );
			m_goPanelsToDeactivate[i].animation.Play();
		}
	}
	void Update()
	{
		// Runs every frame, so while no profile is selected (index -1) the create-profile fades
		// restart each frame.
		if( m_GameData == null )
		{
			GetGameData();
		}
		if( m_GameData.m_iSelectedProfile == -1 )
		{
			//The user never choose a profile and should create one
			ShowCreateProfile();
		}
	}
	
	public static void SetPanelStatus( GameObject goPanel, bool bStatus )
	{
		// The Animation is enabled before playing, so a panel whose animation was disabled still
		// fades.
		goPanel.animation.enabled = true;
		
		if( bStatus )
		{
			goPanel.animation.clip = goPanel.animation.GetClip( "FadeIn" );
		}
		else
		{
			goPanel.animation.clip = goPanel.animation.GetClip( "FadeOut" );
		}
		goPanel.animation.Play();
	}
	
	/// <summary>
	/// Fades out the listed panels and the main panel, then fades in the create-profile panel.
	/// </summary>
	public void ShowCreateProfile()
	{
		PanelDeactivate();
		
		m_goMainPanel.animation.enabled = true;
		m_goMainPanel.animation.clip = m_goMainPanel.animation.GetClip( "FadeOut" );
		m_goMainPanel.animation.Play();
		
		m_goCreateProfile.animation.enabled = true;
		m_goCreateProfile.animation.clip = m_goCreateProfile.animation.GetClip( "FadeIn"  );
		m_goCreateProfile.animation.Play();
	}
	
	/// <summary>
	/// Adds the profile named by InputName without selecting it or building a row for it.
	/// </summary>
	public void CreateProfile() //create a new profile to save stuff from the player to be always ready ^^
	{
		string name = GameObject.Find( "InputName" ).GetComponent< UILabel >().text;
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		PlayerProfile PP = new PlayerProfile();
		PP.m_sName = name;
		m_GameData.AddProfile( PP );

	}
	
	/// <summary>
	/// The row is built before the profile is added. For an option other than "Main" or "Second",
	/// the row appears but no profile is added.
	/// </summary>
	public void CreateAndSelect( string sOption )
	{	
		ShowOnlyMainMenu();
		string name = GameObject.Find( "InputName" ).GetComponent< UILabel >().text;
		
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		PlayerProfile PP = new PlayerProfile();
		PP.m_sName = name;
		// "Main" selects the new profile, "Second" makes it the second player.
		CreateSingleProfileRow( name );

		if( sOption == "Main" )
		{	
			m_GameData.SetProfile( m_GameData.AddProfile( PP ) );
		}
		else if( sOption == "Second" )
		{
			m_GameData.SetSecondPlayer( m_GameData.AddProfile( PP ) );
		}
	}
	public void ShowOnlyMainMenu()
	{
		PanelDeactivate();
		m_goMainPanel.animation.enabled = true;
		m_goMainPanel.animation.clip = m_goMainPanel.animation.GetClip( "FadeIn" );
		m_goMainPanel.animation.Play();
	}
	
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
	
	//Check all UICheckboxes according to profile-settings
	public void SetCurrentGamemode()
	{
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		// Delegates to SetActiveGameMode with the profile's mode as a checkbox index.
		SetActiveGameMode( (int)m_GameData.GetCurrentPlayerProfile().m_iGameMode );

		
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
	/// Only box iGM is checked, and a value outside 0 to Length-1 leaves every box unchecked.
	/// Example: iGM 2 with three boxes checks box 2 and clears boxes 0 and 1.
	/// </summary>
	public void SetActiveGameMode( int iGM )
	{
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

	public void SetActiveProfile( string sMainPlayer )
	{
		// Only the exact string "true" selects main-player mode; any other string selects
		// second-player mode.
		if( sMainPlayer == "true" )
		{
			m_bSelectMainProfile = true;
		}
		else
		{
			m_bSelectMainProfile = false;
		}
		
		if( m_GameData == null )
		{
			GetGameData();
		}
	
		// Each built row is checked by its name, so rows and stored profiles need not match in number.
		for( int i = 0; i < m_ProfileRows.Count; i++ ) //every profile need to be prooved for being active
		{
			if( m_bSelectMainProfile )
			{
				if( m_GameData.GetCurrentPlayerProfile().m_sName == m_ProfileRows[i].m_ProfilenameLabel.text )
				{
					m_ProfileRows[i].m_Checkbox.isChecked = true;
				}
				else
				{
					m_ProfileRows[i].m_Checkbox.isChecked = false;
				}
			}
			else
			{
				// With no second player set yet, no row is checked.
				if( m_GameData.GetSecondPlayer() != null && m_GameData.GetSecondPlayer().m_sName == m_ProfileRows[i].m_ProfilenameLabel.text )
				{
					m_ProfileRows[i].m_Checkbox.isChecked = true;
				}
				else
				{
					m_ProfileRows[i].m_Checkbox.isChecked = false;
				}
			}
			
			if( m_bSelectMainProfile )
			{
				m_ProfileRows[i].m_goDelButton.SetActiveRecursively( true ); //Dont wanna have the delete button on the Human Vs Human part
				// Runs inside the loop, so with zero rows the Next button is left as it was.
				m_goPlayerSelectionNext.SetActiveRecursively( false ); 
			}
			else
			{
				m_ProfileRows[i].m_goDelButton.SetActiveRecursively( false );
				m_goPlayerSelectionNext.SetActiveRecursively( true ); 
			}
			
		}
	}
	
	/// <summary>
	/// Rebuilds the second-player list from scratch and skips the current main profile, compared by
	/// reference. These rows never pass through AddProfileRow, so their second-profile flag stays
	/// false and their delete button gets no Message.
	/// </summary>
	public void SetSecondActiveProfile()
	{
		for( int i = 0; i < m_SecondProfileRows.Count; i++ )
		{
			Destroy( m_SecondProfileRows[i].gameObject );
		}
		m_SecondProfileRows.Clear();
		
		for( int i = 0; i < ( int ) m_GameData.m_PlayerProfile.Count; i++ )
		{
			if( m_GameData.m_PlayerProfile[i] != m_GameData.GetCurrentPlayerProfile() ) //Check if its not the current profile
			{
				GameObject PR = (GameObject)Instantiate( m_PrefabSecondProfileSelectionRow );
				PR.transform.parent = m_RootSecondProfileSelection.transform;
				GUIProfileRow R = PR.GetComponent< GUIProfileRow >();
				R.m_ProfilenameLabel.text = m_GameData.m_PlayerProfile[i].m_sName;
				R.m_ButtonMessage_Select.functionName = "SelectProfile";
					
				R.m_ButtonMessage_Select.Message = m_GameData.m_PlayerProfile[i].m_sName;
					
				// A second player that matches none of these profiles leaves every row unchecked.
				if( m_GameData.GetSecondPlayer() != null && m_GameData.GetSecondPlayer() == m_GameData.m_PlayerProfile[i] )
				{
					R.m_Checkbox.isChecked = true;
				}
				
				m_SecondProfileRows.Add( R );
				
			}
		}
		if( m_SecondProfileRows.Count != 0 )
		{
			m_SecondProfileRows[0].m_UItable.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Appends one row per stored profile without clearing m_ProfileRows, so a second call adds a
	/// second set of rows.
	/// </summary>
	public void CreateProfileRows()
	{
		
		if( m_GameData == null )
		{
			GetGameData();
		}
		
		for( int i = 0; i < m_GameData.m_PlayerProfile.Count; i++ )
		{
			CreateSingleProfileRow( m_GameData.m_PlayerProfile[i].m_sName );
		}
	}
	
	/// <summary>
	/// Unlike GUIFunk's version, no row is skipped, checked or stripped of its delete button here;
	/// SetActiveProfile sets checks and delete buttons.
	/// </summary>
	public void CreateSingleProfileRow( string sName )
	{
		GameObject PR = (GameObject)Instantiate( m_PrefabProfileSelectionRow );
		GUIProfileRow R = PR.GetComponent< GUIProfileRow >();
		
		// The row's second-profile flag is set while picking the second player.
		R.AddProfileRow( sName, m_GameData, !m_bSelectMainProfile );
		
		m_ProfileRows.Add( R );
		
		PR.transform.parent = m_RootProfileSelection.transform;
		
		if( m_ProfileRows.Count > 0 )
		{
			m_ProfileRows[0].m_UItable.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Repositions now and again through Repos after 0.2 s, because Destroy takes effect only at
	/// the end of the frame.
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
		
		Invoke( "Repos", 0.2f );
	}
	
	/// <summary>
	/// The rows are not rebuilt. On success the other rows are unchecked in place; on failure only
	/// PR is unchecked.
	/// </summary>
	public void SelectPlayerProfile( string sProfileName, GUIProfileRow PR ) //We choose a profile. It acts like a ComboBox.
	{
		bool bPSetted = false;
	
		if( m_bSelectMainProfile )
		{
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
			for( int i = 0; i < m_ProfileRows.Count; i++ ) //Deactivate all other UICheckboxes
			{
				if( m_ProfileRows[i] != PR )
				{
					m_ProfileRows[i].m_Checkbox.isChecked = false;	
				}
			}
		}
	}
	
	public void Repos()
	{
		if( m_ProfileRows.Count > 0 )
		{
			m_ProfileRows[0].m_UItable.repositionNow = true;
		}
	}
	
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
	public void OpponentNext()
	{
		// Opponent box 1 leads to second-player selection, and any other state leads to difficulty
		// selection; both paths fade out the current panels first.
		if( m_OpponentCheckboxes[1].isChecked )
		{
			PanelDeactivate();
			
			// Switched before the list is built, so later selections apply to the second player.
			m_bSelectMainProfile = false;
			SetPanelStatus( m_goSelectSecondProfile, true );
			SetSecondActiveProfile();
		}
		else
		{
			PanelDeactivate();
			
			SetPanelStatus( m_goDifficulty, true );
			SetCurrentDifficulty();
		}
	}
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
				SetPanelStatus( m_goCreateProfile, true );
				// The create button now makes the new profile the second player.
				m_ProfileCreateButton.Message = "Second";
			}	
		}
		else
		{
			Application.LoadLevel( "Level" );
		}
	}
	
	public void ShowGameCenter()
	{
        if (GameCenterBinding.isPlayerAuthenticated())
            GameCenterBinding.showLeaderboardWithTimeScope( GameCenterLeaderboardTimeScope.AllTime );
        else
            GameCenterBinding.authenticateLocalPlayer();
    }
	
	/// <summary>
	/// An unknown string keeps the old filter, but the checkboxes and the list are redrawn either
	/// way.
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
		

		ScoreCheckRightOnes();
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
		
		ScoreCheckRightOnes();
	}
	
	/// <summary>
	/// Lists names and scores in list order, one line for each score that matches both filters, so
	/// the two labels stay aligned; with no match both labels are empty.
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
	/// Checks the boxes at the int values of the two filters, then refreshes the list. Example: a
	/// difficulty with int value 3 checks difficulty box 3 and clears boxes 0 to 2.
	/// </summary>
	public void ScoreCheckRightOnes()
	{
		for( int i = 0; i < m_ScoreDiffs.Length; i++ )
		{
			if( i == (int)m_ScoreDiff )
			{
				m_ScoreDiffs[i].isChecked = true;
			}
			else
			{
				m_ScoreDiffs[i].isChecked = false;
			}
		}
		for( int i = 0; i < m_ScoreGMS.Length; i++ )
		{
			if( i == (int)m_ScoreGM )
			{
				m_ScoreGMS[i].isChecked = true;
			}
			else
			{
				m_ScoreGMS[i].isChecked = false;
			}
		}
		DisplayRightScores();
	}
	
	/// <summary>
	/// Any string other than "Main" or "Second" leaves the button's Message unchanged.
	/// </summary>
	public void SwitchPlayerCreateButton( string sOption )
	{
		if (sOption == "Main" )
		{
			m_ProfileCreateButton.Message = "Main";
		}
		else if( sOption == "Second" )
		{
			m_ProfileCreateButton.Message = "Second";
		}
	}
}
