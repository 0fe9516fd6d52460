/*
 * Updates the in-match HUD every frame from GameStats, the Game object and the GameData object,
 * found by name in Start. Update fills two stat labels and the turn label, and opens the game-over
 * panel when Game reports both game over and the screen flag. The opponent shows as CPU when the
 * selected profile's opponent value is 0, and otherwise as GameData's second player. BackToMenu
 * destroys the persistent GameData before loading the menu scene, and PlayAgain reloads the level
 * scene.
 */
using UnityEngine;
using Mathf = UnityEngine.Mathf;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Screen = UnityEngine.Screen;
using Time= UnityEngine.Time;
using WaitForSeconds = UnityEngine.WaitForSeconds;

public class InGameGUIfunc : MonoBehaviour {
	
	public UILabel m_LabelLeft; 
	public UILabel m_LabelRight; 
	public UILabel m_LabelTurn; 
	public GameObject m_Pause;
	public GameObject m_GameGUI;
	public GameObject m_GameOver;
	public GameData   m_GameData=null;
	public Game   m_Game=null;
	/// <summary>
	/// Set once the game-over panel is shown, so Update does not build it again each frame.
	/// </summary>
	bool m_bShowGameOverScreen=false;
	public UILabel m_LabelGameOver;
	/// <summary>
	/// One marker per difficulty; index 3 is used for human matches.
	/// </summary>
	public GameObject[] m_goGameOverDiffs = new GameObject[4];
	
	
	// Use this for initialization
	void Start () {
		m_GameData = GameObject.Find ("GameData").GetComponent<GameData>();
		m_Game = GameObject.Find ("Game").GetComponent<Game>();
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (m_Game.m_bGameOver && m_Game.m_bGameOverScreen && !m_bShowGameOverScreen)
			ShowGameOverScreen();
		
		LeftRightLabelUpdate();
		
		UpdatePlayerTurn();
	}
	
	void LeftRightLabelUpdate()
	{
		
		// The right label holds player 0, the selected profile, with the float score rounded for
		// display.
		string sLabel=string.Empty;
		// Rechts Block
		sLabel+=m_GameData.GetCurrentPlayerProfile().m_sName; sLabel+="\n";
		sLabel+=Mathf.Round(GameStats.m_fPlayerScore[0]) +" :Score";sLabel+="\n";
		sLabel+=GameStats.m_iPlayerRows[0] +" :Rows";sLabel+="\n";
		sLabel+=GameStats.m_iPlayerBallCount[0] +" :Stones";
		m_LabelRight.text = sLabel;
		
		
		sLabel=string.Empty;
		// Links Block
		if ((int)m_GameData.GetCurrentPlayerProfile().m_iOpponent == 0)
		{
			sLabel+="CPU";sLabel+="\n";
		}
		else
		{
			sLabel+=m_GameData.GetSecondPlayer().m_sName;sLabel+="\n";
		}
		
		sLabel+="Score: "+Mathf.Round(GameStats.m_fPlayerScore[1]);sLabel+="\n";
		sLabel+="Rows: "+GameStats.m_iPlayerRows[1];sLabel+="\n";
		sLabel+="Stones:"+GameStats.m_iPlayerBallCount[1];
		
		m_LabelLeft.text = sLabel;
	}
	
	
	
	void UpdatePlayerTurn()
	{
		if(m_Game.m_bGameOver)
		{
			m_LabelTurn.text = "GameOver Tap to continue!";
			return;	
		}
		
		if(m_Game.m_bPlayer1)
		{
			m_LabelTurn.text = m_GameData.GetCurrentPlayerProfile().m_sName+"'s Turn";
		}
		else
		{
			if((int)m_GameData.GetCurrentPlayerProfile().m_iOpponent == 0)
			{
				m_LabelTurn.text = "CPU's Turn";
				
			}
			else
			{
				m_LabelTurn.text = m_GameData.GetSecondPlayer().m_sName+"'s Turn";
			}
		}
	}
	
	public void PauseGame(string sBool)
	{
		// Only the exact text "true" pauses; any other text resumes play.
		if(sBool =="true")
		{
			m_Game.m_bPause=true;
		}
		else
		{
			m_Game.m_bPause=false;
			
		}
	}
	
	public void BackToMenu()
	{
		
		Destroy(m_GameData.gameObject);
		Application.LoadLevel("Menu");
	}
	
	public void PlayAgain()
	{
		m_bShowGameOverScreen=true;
		
		Application.LoadLevel("Level");
	}
	
	public void ShowGameOverScreen()
	{
		m_bShowGameOverScreen=true;
		GUIFunk.SetPanelStatus(m_GameGUI,false);
		GUIFunk.SetPanelStatus(m_GameOver,true);
		
		// Human matches show only the fourth marker; otherwise only the marker whose index equals
		// the profile's difficulty is active.
		if (m_GameData.GetCurrentPlayerProfile().m_iOpponent == Game.Opponent.Human)
		{	
			m_goGameOverDiffs[0].active=false;
			m_goGameOverDiffs[1].active=false;
			m_goGameOverDiffs[2].active=false;
			m_goGameOverDiffs[3].active=true;
		}
		else
		{
			for (int i = 0; i < m_goGameOverDiffs.Length; i++)
			{
				if ((int)m_GameData.GetCurrentPlayerProfile().m_iDifficulti == i)
				{
					m_goGameOverDiffs[i].active=true;
				}
				else
				{
					m_goGameOverDiffs[i].active=false;
				}
			}
		}
		
		string sLabel="Winner: ";
		
		// Winner 0 is the selected profile.
		if(GameStats.m_iWinner == 0)
		{
			sLabel+= m_GameData.GetCurrentPlayerProfile().m_sName;
		}
		else
		{
			
			if ((int)m_GameData.GetCurrentPlayerProfile().m_iOpponent == 0)
			{
				sLabel+="CPU";
			}
			else
			{
				sLabel+= m_GameData.GetSecondPlayer().m_sName;;
			}
		}
		
		
		sLabel+="\n";
		sLabel+="Score: ";
		// Both stored winner values are already ints, so rounding leaves them unchanged.
		sLabel+=Mathf.Round(GameStats.m_iWinnerScore).ToString();
		sLabel+="\n";
		sLabel+="Rows: ";
		sLabel+=Mathf.Round(GameStats.m_iWinnerRows).ToString();
		
		m_LabelGameOver.text=sLabel;
	}
}
