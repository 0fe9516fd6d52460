/*
 * Static match statistics shared by the in-game scripts: stones, scores, cleared rows and the
 * winner, with players at indices 0 and 1. Points first collect in m_fAddedScore through AddScore,
 * and each Update call moves part of them into m_fPlayerScore so the shown score counts up. Reset
 * restores stone counts from the current profile's mode and zeroes rows and scores. SetWinner
 * reads both score arrays, so points still pending are counted.
 */
using UnityEngine;

public class GameStats  {
	
	// Ball count of both players
	#region m_iPlayerBallCount
	public static int[] m_iPlayerBallCount = {32, 32 };
	#endregion
	
	// Score of both players
	#region m_fPlayerScore
	public static float[] m_fPlayerScore= new float[2];
	#endregion
	
	// Removed rows of both players
	#region m_iPlayerRows
	public static int[] m_iPlayerRows= new int[2];
	#endregion
	
	// Index of Winner
	#region m_iWinner
	public static int m_iWinner=0;
	#endregion
	
	// Stored rows of winner
	#region m_iWinnerRows
	public static int m_iWinnerRows=0;
	#endregion
	
	// Stored score of winner
	#region m_iWinnerScore
	public static int m_iWinnerScore=0;
	#endregion
	
	// there is a tie
	#region m_bTie
	public static bool m_bTie = false;
	#endregion
	
	// waiting for score
	#region m_fAddedScore
	public static float[] m_fAddedScore = new float[2];
	#endregion
	
	
	//////////////////////////////////////////////////////
	// Add Score
	/////////////////////////////////////////////////////
	public static void AddScore(int iPlayerIndex, float fScore)
	{
		// Pending points are not shown until Update transfers them.
		m_fAddedScore[iPlayerIndex]+=fScore;
	}
	
	//////////////////////////////////////////////////////
	// Update Score
	/////////////////////////////////////////////////////
	public static void Update(float fT)
	{
		// first Player
		float fDiff = 0;
		if(m_fAddedScore[0] != 0)
		{
			// Moves fT times the pending amount, but at least 0.3 per call, and takes back any
			// overshoot. With 10 pending and fT 0.05, 0.5 moves. With 0.2 pending, 0.3 moves and
			// leaves -0.1, which is taken off the score so exactly 0.2 arrives. A negative pending
			// amount is applied in one call the same way.
			fDiff = m_fAddedScore[0] *fT;
			if(fDiff < 0.3f)
			{
			   fDiff = 0.3f;
			}
			m_fPlayerScore[0]+= fDiff;
			m_fAddedScore[0]-=  fDiff;
			if(m_fAddedScore[0]<0 )
			{
				
				m_fPlayerScore[0]+=m_fAddedScore[0];
				m_fAddedScore[0]=0;
			}
		}
		
		// secound player
		if(m_fAddedScore[1] != 0)
		{
			fDiff = m_fAddedScore[1] *fT;
			if(fDiff < 0.3f)
			{
			   fDiff = 0.3f;
			}
			m_fPlayerScore[1]+= fDiff;
			m_fAddedScore[1]-=  fDiff;
			if(m_fAddedScore[1]<0 )
			{
				
				m_fPlayerScore[1]+=m_fAddedScore[1];
				m_fAddedScore[1]=0;
			}
		}
	}
	
	//////////////////////////////////////////////////////
	// Reset Stuff
	/////////////////////////////////////////////////////
	public static void Reset()
	{
		// GameData is found by object name; without it each player gets the 32-stone default.
		GameObject gO = GameObject.Find("GameData");
		GameData gData=null;
		if (gO !=null)
		{
			gData= gO.GetComponent<GameData>();
		}
		
		if (gData !=null)
		{
			if(gData.GetCurrentPlayerProfile().m_iGameMode == Game.GameMode.hundretballs)
			{
				// The hundretballs mode gives each player 50 stones instead of 32.
				int[] arrPBC={50,50};
				GameStats.m_iPlayerBallCount=arrPBC;
			}
			else
			{
				int[] arrPBC={32,32};
				GameStats.m_iPlayerBallCount=arrPBC;
			}
		}
		else
		{
			int[] arrPBC={32,32};
			GameStats.m_iPlayerBallCount=arrPBC;
		}
		
		int[] arrPR={0,0};
		GameStats.m_iPlayerRows=arrPR;
		
		float[] farrPR={0,0};
		GameStats.m_fPlayerScore=farrPR;
		
		float[] saPR={0,0};
		GameStats.m_fAddedScore=saPR;
	}
	
	//////////////////////////////////////////////////////
	// Set winner and tie or no tie
	/////////////////////////////////////////////////////
	public static void SetWinner(int iWinner, bool bTie)
	{
		GameStats.m_iWinner=iWinner;
		GameStats.m_iWinnerRows= GameStats.m_iPlayerRows[iWinner];
		// Adds points still pending so the final score does not depend on how far the count-up
		// got, then rounds to an int.
		GameStats.m_iWinnerScore= Mathf.RoundToInt(GameStats.m_fPlayerScore[iWinner]+ GameStats.m_fAddedScore[iWinner]);
		GameStats.m_bTie =bTie;
	}
}
