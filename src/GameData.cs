/*
 * Keeps player profiles, high scores and display settings in PlayerPrefs, on an object that
 * survives scene loads. Awake links itself to the GUIFunk on the object named newGUI before
 * calling LoadStuff, which relies on that link to show profile creation and build profile rows.
 * Profiles are stored as one semicolon string of five-field records, and each score has its own
 * numbered key. The selected and second-player fields are indices into m_PlayerProfile, with -1
 * meaning none; they are persisted under their own keys and shifted on delete.
 */
using UnityEngine;
using System.Collections.Generic;
using QualityLevel = UnityEngine.QualityLevel;
using Screen = UnityEngine.Screen;
using GameObject = UnityEngine.GameObject;
using Mathf = UnityEngine.Mathf;

public class GameData : MonoBehaviour {

	public AudioClip[] m_HitWoodClips;
	/// <summary>
	/// Index into Screen.resolutions last applied by SetRes.
	/// </summary>
	int m_iResolution;
	public bool m_bTut;
	public bool m_bFullScreen;
	public GUIFunk m_GUIFunctions;

	[SerializeField]
	public List<PlayerProfile>		m_PlayerProfile = new List<PlayerProfile>();
	[SerializeField]
	public List<PlayerScore>		m_PlayerScores = new List<PlayerScore>();
	
	/// <summary>
	/// Index of the active profile, or -1 when none is chosen; persisted under Conn43DSelPlayerPP.
	/// </summary>
	public int					m_iSelectedProfile= -1;
	/// <summary>
	/// Index of the second human player, or -1; persisted under Conn43DSelPlayerSPP and kept
	/// different from m_iSelectedProfile.
	/// </summary>
	public int					m_iSecondPlayer = -1;
	
	/// <summary>
	/// Every Sort with this comparer is followed by Reverse, so the score list is held in the
	/// reverse of the comparer's ascending order.
	/// </summary>
	private ScoreComparer		m_PSCOMP= new ScoreComparer();
	
	void Awake()
	{
		GameCenter();
		GameObject obj = GameObject.Find ("newGUI");
		if (obj != null)
		{
			m_GUIFunctions = obj.GetComponent<GUIFunk>();
			m_GUIFunctions.m_GameData = this;
		}
		
		Application.targetFrameRate = 30;
		// Keeps this object, and with it the loaded profiles and scores, alive across scene loads.
		DontDestroyOnLoad(gameObject);
		LoadStuff();
		
		// On first run the Tut key is created as 0, so m_bTut stays false until a nonzero value is
		// stored.
		if (!PlayerPrefs.HasKey("Tut"))
		{
			PlayerPrefs.SetInt("Tut",0);
		}
		
		if (PlayerPrefs.GetInt ("Tut") !=0)
		{
			m_bTut=true;
		}
		
	}
	
	
	///////////////////////////////////////////
	// Game Center
	//////////////////////////////////////////
	void GameCenter()
	{
		if( GameCenterBinding.isGameCenterAvailable() )
		{
			GameCenterBinding.authenticateLocalPlayer();
		}
	}
	
	///////////////////////////////////////////
	// FUNKTIONS
	///////////////////////////////////////////
	// Load all stuff
	public void LoadStuff()
	{
		// Profiles must be loaded before the stored selection is applied, because SetProfile
		// checks the index against the list length.
		LoadProfiles();
		
		if(PlayerPrefs.HasKey("Conn43DSelPlayerPP") )
		{
			SetProfile(PlayerPrefs.GetInt("Conn43DSelPlayerPP"));
		}
		else
		{
			// With no stored selection, -1 is recorded and the GUI is asked to show profile
			// creation.
			PlayerPrefs.SetInt("Conn43DSelPlayerPP",-1);
			m_GUIFunctions.ShowCreateProfile();
			
		}
		
		if(PlayerPrefs.HasKey("Conn43DSelPlayerSPP") )
		{
			// Loaded after the primary selection because SetSecondPlayer rejects an index equal to
			// it.
			SetSecondPlayer(PlayerPrefs.GetInt("Conn43DSelPlayerSPP"));
		}
		else
		{
			PlayerPrefs.SetInt("Conn43DSelPlayerSPP",-1);
		}
		
		LoadScores();
		
		// Also reached when the stored index pointed past the list and SetProfile turned it into
		// -1.
		if (m_iSelectedProfile == -1)
		{
			m_GUIFunctions.ShowCreateProfile();
		}
		m_GUIFunctions.CreateProfileRows();
		
	}
	
	// Load profiles
	public void LoadProfiles()
	{
		if(PlayerPrefs.HasKey("Conn43DPlayerProfiles"))
		{
			string sData = PlayerPrefs.GetString("Conn43DPlayerProfiles");
			char[] cSeperator = {';'};
			string[] sSplit = sData.Split (cSeperator);
			
			// Scans for the marker token Profile and reads up to four fields after it: name,
			// difficulty, mode and opponent. A field that is missing, empty or another marker is
			// skipped, leaving the PlayerProfile default. For example, 'Profile;Ann;1;0;2;' gives
			// Ann with difficulty 1, mode 0 and opponent 2, and the trailing empty token is
			// ignored.
			for (int i = 0; i < sSplit.Length;i++)
			{
				if (sSplit[i] == "Profile")
				{
					PlayerProfile pp= new PlayerProfile();
					if (sSplit.Length> i+1 && sSplit[i+1] != "Profile" && sSplit[i+1] != string.Empty)
					{
						pp.m_sName =sSplit[i+1];
					}
					
					if (sSplit.Length> i+2 && sSplit[i+2] != "Profile" && sSplit[i+2] != string.Empty)
					{
						pp.m_iDifficulti =(Game.Difficultiy)int.Parse(sSplit[i+2]);
					}
					
					if (sSplit.Length> i+3 && sSplit[i+3] != "Profile" && sSplit[i+3] != string.Empty)
					{
						pp.m_iGameMode =(Game.GameMode)int.Parse(sSplit[i+3]);
					}
					
					if (sSplit.Length> i+4 && sSplit[i+4] != "Profile" && sSplit[i+4] != string.Empty)
					{
						pp.m_iOpponent =(Game.Opponent)int.Parse(sSplit[i+4]);
					}
					
					m_PlayerProfile.Add (pp);
				}
			}
		}
		else
		{
			// With no stored key, the current list is written so that the key exists next time.
			SaveProfiles();
		}
	}
	
	// load all scores
	public void LoadScores()
	{
		char[] cSeperator = {';'};
		
		int iCount=0;
		bool bCheck =true;
		// Reads Conn43DPlayerScore_0, _1 and onward until the first missing key, so a gap in the
		// numbering ends the load. Each value has the form name;score;difficulty;mode.
		while(bCheck)
		{
			if(PlayerPrefs.HasKey("Conn43DPlayerScore_"+iCount) )
			{
				string sData = PlayerPrefs.GetString("Conn43DPlayerScore_"+iCount);
				string[] sSplit = sData.Split (cSeperator);
				m_PlayerScores.Add(new PlayerScore(sSplit[0],int.Parse (sSplit[1]),(Game.Difficultiy) int.Parse (sSplit[2]),(Game.GameMode) int.Parse (sSplit[3])));
			}
			else
			{
				bCheck= false;
			}
			
			iCount++;
		}
		
		m_PlayerScores.Sort(m_PSCOMP);
		m_PlayerScores.Reverse();
	}
	
	// Save All Scores
	public void SaveScores()
	{
		// Writes one key per entry in list order, in the four-field format that LoadScores parses.
		for (int i =0; i<m_PlayerScores.Count; i++)
		{
			PlayerPrefs.SetString("Conn43DPlayerScore_"+i,m_PlayerScores[i].m_sName+";"+m_PlayerScores[i].m_iScore+";"+(int)m_PlayerScores[i].m_Difficultiy+";"+(int)m_PlayerScores[i].m_GameMode);
		}
	}
	
	// Set Score of a User
	public void SetScore(string Name, int Score)
	{		
		// The profile is looked up by name; its opponent, difficulty and mode decide where the
		// score is filed.
		PlayerProfile pp =GetPlayerProfile(Name);
		if(pp.m_iOpponent != Game.Opponent.Human )
		{
			if( GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated())
			{
				string sLeaderBoardName ="";
				// A non-human game reports under an id built from difficulty and mode; for
				// example, difficulty 2 and mode 1 give "2_1".
				sLeaderBoardName= string.Empty+(int)pp.m_iDifficulti+"_"+(int)pp.m_iGameMode+string.Empty;
				GameCenterBinding.reportScore(Score, sLeaderBoardName);
			}
		}
		
		if (pp.m_iOpponent == Game.Opponent.Human )
		{
			// Human matches are filed under the human difficulty so they form their own ranking.
			m_PlayerScores.Add(new PlayerScore(Name, Score,Game.Difficultiy.human,pp.m_iGameMode));
		}
		else
		{
			m_PlayerScores.Add(new PlayerScore(Name, Score,pp.m_iDifficulti,pp.m_iGameMode));
		}
		m_PlayerScores.Sort(m_PSCOMP);
		m_PlayerScores.Reverse();
		
		
		// Counts entries for each difficulty and mode pair; the 4x3 shape covers difficulty values
		// 0 to 3 and mode values 0 to 2.
		int[,] piArr = new int[4,3];
		for (int i = 0; i < m_PlayerScores.Count;i++)
		{
			 piArr[(int)m_PlayerScores[i].m_Difficultiy,(int)m_PlayerScores[i].m_GameMode]++;
		}
		
		// Walks from the end of the sorted list, so in each pair every entry past the tenth from
		// the front is removed. A pair with twelve entries loses its last two.
		for (int i = m_PlayerScores.Count-1; i >= 0; i--)
		{
			if (piArr[(int)m_PlayerScores[i].m_Difficultiy,(int)m_PlayerScores[i].m_GameMode] > 10)
			{
				piArr[(int)m_PlayerScores[i].m_Difficultiy,(int)m_PlayerScores[i].m_GameMode]--;
				m_PlayerScores.RemoveAt(i);
			}
		}
		
		
		SaveScores();
	}
	
	// Save all Proifles
	public void SaveProfiles()
	{
		// Each profile becomes 'Profile;name;difficulty;mode;opponent;', the layout LoadProfiles
		// reads back.
		string sSave=string.Empty;
		for( int i =0; i<m_PlayerProfile.Count; i++)
		{
			sSave+="Profile;";
			sSave+=m_PlayerProfile[i].m_sName+";";
			sSave+=(int)m_PlayerProfile[i].m_iDifficulti+";";
			sSave+=(int)m_PlayerProfile[i].m_iGameMode+";";
			sSave+=(int)m_PlayerProfile[i].m_iOpponent+";";
		}
		PlayerPrefs.SetString("Conn43DPlayerProfiles", sSave);
		
	}
	
	
	public int AddProfile(PlayerProfile PP)
	{
		m_PlayerProfile.Add (PP);
		SaveProfiles();
		// The profile was appended, so its index is the last one.
		return m_PlayerProfile.Count-1;
	}
	
	// return player profile
	public PlayerProfile GetPlayerProfile(int iIndex)
	{
		
		return m_PlayerProfile[iIndex];
	}
	
	// return player profile
	public PlayerProfile GetPlayerProfile(string sName)
	{
		for (int i=0; i<m_PlayerProfile.Count;i++)
		{
			if (m_PlayerProfile[i].m_sName == sName)
			{
				return GetPlayerProfile(i);
			}
		}
		// A name that matches no profile falls back to the first profile.
		return GetPlayerProfile(0);
	}
	
	// return seleccted player profile
	public PlayerProfile GetCurrentPlayerProfile()
	{
		if (m_iSelectedProfile == -1)
		{
			// With no selection, a fresh profile outside the list is returned, so setters called
			// then change an object that is never saved.
			return new PlayerProfile();
		}
		return m_PlayerProfile[m_iSelectedProfile];
	}
	
	// return second player profile
	public PlayerProfile GetSecondPlayer()
	{
		if (m_iSecondPlayer == -1)
		{
			return null;
		}
		return m_PlayerProfile[m_iSecondPlayer];
	}
	
	// set second player profile
	public bool SetSecondPlayer(int index)
	{
		// The selected profile cannot be its own opponent; any other index, including -1, is
		// stored and persisted.
		if (index != m_iSelectedProfile)
		{
			m_iSecondPlayer =index;
			PlayerPrefs.SetInt("Conn43DSelPlayerSPP",m_iSecondPlayer);
			return true;
		}
		else
		{
			return false;
		}
		
	}
	
	// set second player profile
	public bool SetSecondPlayer(string sName)
	{
		for(int i=0; i<m_PlayerProfile.Count;i++)
		{
			if (m_PlayerProfile[i].m_sName == sName)
			{
				return (SetSecondPlayer(i));
			}
		}
		
		// No profile has that name.
		return false;
	}
	
	// set difficult of selected player profile
	public void SetDifficulti(Game.Difficultiy Diff)
	{
		GetCurrentPlayerProfile().m_iDifficulti=Diff;
		SaveProfiles();
	}
	
	// set gamemode of selected player profile
	public void SetGameMode(Game.GameMode GM)
	{
		GetCurrentPlayerProfile().m_iGameMode=GM;
		
		// In human-versus-human games the second player's profile gets the same mode, so both
		// records match.
		if (GetCurrentPlayerProfile().m_iOpponent == Game.Opponent.Human)
		{
			PlayerProfile pp = GetSecondPlayer();
			if (pp != null)
			{
				pp.m_iGameMode=GM;
			}
		}
		
		
		SaveProfiles();
	}
	
	// set opponent of selected player profile
	public void SetOpponent(Game.Opponent opp)
	{
		GetCurrentPlayerProfile().m_iOpponent = opp;
		SaveProfiles();
	}
	
	// set selected player profile by index
	public bool SetProfile(int iIndex)
	{
		// Indices past the end become -1, meaning no selection; other values are stored as given.
		if (iIndex >= m_PlayerProfile.Count)
		{
			iIndex = -1;
		}
		m_iSelectedProfile = iIndex;
		// Clears the second player if it now equals the selection, so the two stay distinct.
		if (m_iSecondPlayer == m_iSelectedProfile)
		{
			m_iSecondPlayer=-1;
		}
		PlayerPrefs.SetInt("Conn43DSelPlayerPP",iIndex);
		
		return true;
	}
	
	// set selected player profile by name
	public bool SetProfile(string Name)
	{
		for(int i=0; i<m_PlayerProfile.Count; i++)
		{
			if (m_PlayerProfile[i].m_sName == Name)
			{
				return (SetProfile(i));
			}
		}
		return false;
	}
	
	// delete player profile 
	public void DeleteProfile(string Name)
	{
		for(int i=0; i<m_PlayerProfile.Count; i++)
		{
			if (m_PlayerProfile[i].m_sName == Name)
			{
				
				// Order matters here. A reference equal to the deleted index becomes -1 first, so
				// the shifts below leave it alone, while references above it drop by one to follow
				// RemoveAt. For example, deleting index 1 with selection 3 and second player 1
				// gives selection 2 and second player -1.
				if(m_iSelectedProfile ==i)
				{
					m_iSelectedProfile=-1;
				}
				
				if(m_iSecondPlayer ==i)
				{
					m_iSecondPlayer=-1;
				}
				
				if (i < m_iSelectedProfile)
				{
					m_iSelectedProfile--;
				}
				
				if (i < m_iSecondPlayer)
				{
					m_iSecondPlayer--;
				}
				
				m_PlayerProfile.RemoveAt(i);
				SaveProfiles();
				
				PlayerPrefs.SetInt("Conn43DSelPlayerPP",m_iSelectedProfile);
				PlayerPrefs.SetInt("Conn43DSelPlayerSPP",m_iSecondPlayer);
				// Only the first profile with that name is removed.
				break;
			}
		}
	}
	
	// set graphicquality to stored quality
	public void LoadQuality()
	{
		if (!PlayerPrefs.HasKey("Conn43DQuality"))
		{
			// The first run defaults to the Fast quality level.
			PlayerPrefs.SetInt("Conn43DQuality",(int)QualityLevel.Fast);
		}
		SetQuality((QualityLevel) PlayerPrefs.GetInt("Conn43DQuality"));
	}
	
	// set graphicquality
	public void SetQuality(QualityLevel QL)
	{
		QualitySettings.currentLevel=QL;
		PlayerPrefs.SetInt("Conn43DQuality",(int)QL);
	}
	
	// set resolution to stored resolution
	public void LoadRes()
	{
		if (!PlayerPrefs.HasKey("Conn43DRes"))
		{
			// The first run defaults to index 1 of Screen.resolutions.
			PlayerPrefs.SetInt("Conn43DRes",1);
		}
		
		SetRes(PlayerPrefs.GetInt("Conn43DRes"));
	}
	
	// set resolution
	public void SetRes (int Res)
	{
		// Applies the width and height at that index of Screen.resolutions together with the
		// current fullscreen flag, then stores the index.
		Screen.SetResolution(Screen.resolutions[Res].width,Screen.resolutions[Res].height,m_bFullScreen );
		PlayerPrefs.SetInt("Conn43DRes",Res);
		m_iResolution = Res;
	}
	
	// set Fullscreen true or false
	public void SetFullscreen(bool Full)
	{
		m_bFullScreen = Full;
		// Stored as 1 or 0 under the FullScreen key.
		if (Full)
			PlayerPrefs.SetInt("FullScreen",1);
		else
			PlayerPrefs.SetInt("FullScreen",0);
		Screen.fullScreen = m_bFullScreen;
	}
	
	
}
