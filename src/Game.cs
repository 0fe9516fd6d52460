/*
 * Runs a four-in-a-row game on a board of cylinders, where each cylinder stacks up to four balls.
 * Update waits for the camera and for dropped balls to settle, then runs GameOverCheck once per
 * turn. It then either lets CylinderKI choose a cylinder or takes a mouse click, and both paths go
 * through PlaceBall. PlaceBall scores the move with CalcScore before adding the ball, then passes
 * the turn and clears m_bTurn and m_bBallsDropped so the next settle triggers the next check.
 * Lines are found by stepping from a ball in each of the 26 grid directions, using positions whose
 * x and z pick a cylinder and whose y is the stack level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{

/// <summary>
/// Start cell and direction of a found line; both left at zero means no line was found.
/// </summary>
public class FourInARow
{
    public Vector3 v3Pos = Vector3.zero;
    public Vector3 v3Dir = Vector3.zero;
}

#region Enums
/// <summary>
/// GetProbablyhighest reads easy, normal and hard to set how often the CPU takes a better-rated
/// cylinder.
/// </summary>
public enum Difficultiy
{
    easy,
    normal,
    hard,
    human

}

/// <summary>
/// classic ends at the first line of four; fullboard plays until every cylinder is full and
/// compares rows, then score; hundretballs removes completed lines and ends on a full board or once
/// both ball counts are at or below zero.
/// </summary>
public enum GameMode
{
    classic,
    fullboard,
    hundretballs
}
public enum Opponent
{
    CPU,
    Human
}
#endregion

/// <summary>
/// Kept as the inverse of m_bPlayer1 by PlaceBall; against the CPU, the CPU moves only while this
/// is true, so it plays ball owner 1.
/// </summary>
public bool m_bPlayer2;

public string m_sInput = "Fire1";
public bool m_bTurn;
/// <summary>
/// True while ball owner 0 is to move; PlaceBall flips it after each ball.
/// </summary>
public bool m_bPlayer1 = true;
public GameObject m_goBallPrefab;
public Material m_MatWood;
public Material m_MatDarkWood;
public MouseOrbit m_MouseOrbit;
public BuildLevel m_BuildLevel;
public bool m_bPause;

public bool m_bGameOver;
public bool m_bGameOverScreen;
public bool m_bKITrain;
/// <summary>
/// Lets the CPU play both sides at a 0.5 second pace with a random difficulty per choice, and
/// restarts at once after a classic win.
/// </summary>
public bool m_bLetThemPlay;
public CylinderKI m_CylinderKI;
/// <summary>
/// Set by DestroyBallsInARow when it found a line; Update then rescans on the next frame until a
/// pass finds nothing.
/// </summary>
public bool m_bRowDestroyed;
public Material m_MatToAnimate;
public GameObject m_goWinParticle;
public GameData m_GameData;

private GameObject m_goLastBall;
/// <summary>
/// Phase of the specular pulse in AnimateMaterial.
/// </summary>
private float m_fAnimateTime;

private void Start()
{
	// Components are looked up by object name, so the scene needs objects called GameData, Main
	// Camera and BuildLevel, and CylinderKI must sit on this same object.
	m_GameData = GameObject.Find("GameData").GetComponent<GameData>();
	m_CylinderKI = gameObject.GetComponent<CylinderKI>();
	m_MouseOrbit = GameObject.Find("Main Camera").GetComponent<MouseOrbit>();
	m_BuildLevel = GameObject.Find("BuildLevel").GetComponent<BuildLevel>();
	
	Restart();
}

/// <summary>
/// Leaving m_bBallsDropped and m_bTurn false makes Update wait for the board to settle, then run
/// GameOverCheck and start a fresh 30 second turn before any move.
/// </summary>
public void Restart()
{
	GameStats.Reset();	
	m_BuildLevel.ClearLevel();
	m_bGameOver = false;
	
	m_bGameOverScreen = false;
	m_BuildLevel.m_bBallsDropped = false;
	m_bTurn= false;
}

private void Update()
{
	// Escape toggles pause; while paused nothing else in Update runs, including the turn timers.
	if(Input.GetKeyDown(KeyCode.Escape))
	{
		m_bPause = ! m_bPause;
	}
	if(m_bPause)
		return;

	if(m_MouseOrbit == null)
	{
		m_MouseOrbit = GameObject.Find("Main Camera").GetComponent<MouseOrbit>();
	}
	else
	{
		// Until the camera has a target, it is pointed at the board and this frame ends there.
		if(m_MouseOrbit.m_tTarget == null)
		{
			m_MouseOrbit.m_tTarget = m_BuildLevel.m_goBoardInst.GetComponent<Transform>();
			m_MouseOrbit.CalcCamPos();
			return;
		}
	}

	GameStats.Update(Time.deltaTime*2f);
	// After game over, only a click that did not end a camera drag opens the game-over screen;
	// otherwise the drag flag is cleared. The specular pulse keeps running either way.
	if(m_bGameOver)
	{
		if(Input.GetButtonUp("Fire1"))
		{
			if(! m_MouseOrbit.m_bDrag)
			{
				m_bGameOverScreen = true;
			}
			else
			{
				m_MouseOrbit.m_bDrag = false;
			}
		}
		AnimateMaterial();
		return;
	}
	
	if(m_bRowDestroyed)
	{
		DestroyBallsInARow();
	}
	
	// Nothing further happens until BuildLevel reports the dropped balls have settled; PlaceBall
	// clears this flag.
	if(!m_BuildLevel.m_bBallsDropped)
	{
		m_BuildLevel.CheckIfBallsDropped();
		return;
	}
	
	// First settled frame of a turn: check for the end of the game once and restart the 30 second
	// clock that CalcScore turns into a time bonus.
	if(!m_bTurn)
	{
		GameOverCheck();
		m_bTurn = true;
		m_fTimer = 30f;
	}
	
	m_fTimer -= Time.deltaTime;
	
	// Against the CPU, or in self-play, the CPU side waits out m_fKITime and then moves; the human
	// side falls through to mouse input with no delay.
	if(m_GameData.GetCurrentPlayerProfile().m_iOpponent == Opponent.CPU || m_bLetThemPlay)
	{
		if(m_bPlayer2 || m_bLetThemPlay)
		{
			m_fKITime -= Time.deltaTime;
			if(m_fKITime <= 0)
			{
				CpuTurn();
			}
			return;
		}
	}
	else
	{
		// Against a human, m_fKITime (set to 1.5 seconds after each placement) blocks clicks until
		// it runs out.
		m_fKITime -= Time.deltaTime;
		if(m_fKITime > 0)
		{
			return;
		}
	}
	if(Input.GetButtonUp("Fire1"))
	{
		if(m_bGameOver)
		{
			m_bGameOverScreen = true;
		}
		// A release that ends a camera drag is not a move.
		if(m_MouseOrbit.m_bDrag)
		{
			m_MouseOrbit.m_bDrag = false;
			return;
		}
		
		GameObject go = GetScreenObject();
		
		if(go == null)
		{
			return;
		}
		Cylinder C = null;
		Ball B = null;
		
		
		// A click on a ball counts as a click on the cylinder it sits on; a cylinder already
		// holding four balls ignores the click.
		if((C= go.GetComponent<Cylinder>()) == null)
		{
			if((B = go.GetComponent<Ball>()) != null)
			{
				C = B.m_Cylinder;
			}
		}
		if((C != null) && (C.m_Balls.Count < 4))
		{
			PlaceBall(C);
			m_fKITime = 1.5f;
		}
	}

}


/// <summary>
/// Casts a ray up to 2000 units from the camera through the mouse position and returns the object
/// of the first collider hit, or null.
/// </summary>
private GameObject GetScreenObject()
{
	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	Debug.DrawRay(ray.origin,ray.direction);
	var hit = new RaycastHit();
	if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000))
	{
		return hit.collider.gameObject;
	}
	return null;
}

/// <summary>
/// Scans every ball and ends the game by the current profile's mode; called once per turn after the
/// balls settle. The current profile's saved score comes from owner 0's totals, and, against a
/// human, the second profile gets owner 1's totals.
/// </summary>
public void GameOverCheck()
{
	if(m_GameData.GetCurrentPlayerProfile().m_iGameMode == GameMode.classic)
	{
		//if Player has four in a row
		for(int ii = 0 ; ii<m_BuildLevel.m_goCylinderInst.Length ; ii++)
		{
			Cylinder column = m_BuildLevel.m_goCylinderInst[ii].GetComponent<Cylinder>();
			for(int i = 0 ; i < column.m_Balls.Count ; i++)
			{
				Ball B = column.m_Balls[i].GetComponent<Ball>();
				// The first ball found at the end of a line of four decides the classic game, and
				// its owner wins.
				if(CheckSurround(B))
				{
                    MarkWinningBalls(B);
                    m_GameData.SetScore(m_GameData.GetCurrentPlayerProfile().m_sName, Mathf.RoundToInt(GameStats.m_fPlayerScore[0] + GameStats.m_fAddedScore[0]));
                    if (m_GameData.GetCurrentPlayerProfile().m_iOpponent == Opponent.Human)
                    {
                        m_GameData.GetSecondPlayer().m_iOpponent = Game.Opponent.Human;
                        m_GameData.SetScore(m_GameData.GetSecondPlayer().m_sName, Mathf.RoundToInt(GameStats.m_fPlayerScore[1] + GameStats.m_fAddedScore[1]));
                    }
					m_bGameOver = true;

                    GameStats.SetWinner(B.PlayerID, false);
					if(m_bLetThemPlay) 
					{
						Restart();
					}

					return;
				}
			}
		}
	}
	else if(m_GameData.GetCurrentPlayerProfile().m_iGameMode == GameMode.fullboard)
	{
		// Every line found is passed on, but MarkWinningBalls spawns particles only for lines not
		// yet fully marked, so repeated checks do not replay them.
		m_bGameOver = isBoardFull();
		for(int ii = 0 ; ii<m_BuildLevel.m_goCylinderInst.Length ; ii++)
		{
			Cylinder column = m_BuildLevel.m_goCylinderInst[ii].GetComponent<Cylinder>();
			for(int i = 0 ; i < column.m_Balls.Count ; i++)
			{
				Ball B = column.m_Balls[i].GetComponent<Ball>();
				if(CheckSurround(B))
				{
                    MarkWinningBalls(B);
                  
					
				}	
			}
		}
		
		if(m_bGameOver)
		{
            // More rows wins; equal rows go to the higher score, and equal scores go to owner 1.
            // Row counts come from CheckIfThisIsThisBall and DestroyBallsInARow.
            if (GameStats.m_iPlayerRows[0] > GameStats.m_iPlayerRows[1])
            {
                GameStats.SetWinner(0, false);
            }
            else if (GameStats.m_iPlayerRows[0] < GameStats.m_iPlayerRows[1])
            {
                GameStats.SetWinner(1, false);
            }
            else
            {
                //The rows are the same
                if (GameStats.m_fPlayerScore[0] > GameStats.m_fPlayerScore[1])
                {
                    GameStats.SetWinner(0, false);
                }
                else
                {
                    GameStats.SetWinner(1, false);
                }
            }
            m_GameData.SetScore(m_GameData.GetCurrentPlayerProfile().m_sName, Mathf.RoundToInt(GameStats.m_fPlayerScore[0] + GameStats.m_fAddedScore[0]));
            if (m_GameData.GetCurrentPlayerProfile().m_iOpponent == Opponent.Human)
            {
                m_GameData.SetScore(m_GameData.GetSecondPlayer().m_sName, Mathf.RoundToInt(GameStats.m_fPlayerScore[1] + GameStats.m_fAddedScore[1]));
            }
        }
        





    }



    else if (m_GameData.GetCurrentPlayerProfile().m_iGameMode == GameMode.hundretballs)
    {
        for (int ii = 0; ii < m_BuildLevel.m_goCylinderInst.Length; ii++)
        {
            Cylinder column = m_BuildLevel.m_goCylinderInst[ii].GetComponent<Cylinder>();
            for (int i = 0; i < column.m_Balls.Count; i++)
            {
                Ball B = column.m_Balls[i].GetComponent<Ball>();
                if (CheckSurround(B))
                {
                    MarkWinningBalls(B);
                }
            }
        }
        // Completed lines are removed here, and m_bRowDestroyed makes Update keep rescanning on
        // later frames.
        DestroyBallsInARow();
        // The game also ends once both ball counts are at or below zero, even if the board still
        // has room.
        if (GameStats.m_iPlayerBallCount[0] > 0 || GameStats.m_iPlayerBallCount[1] > 0)
        {
            m_bGameOver = isBoardFull();
        }
        else
        {
            m_bGameOver = true;
        }
        if (m_bGameOver)
        {
            // Same winner rule as fullboard.
            if (GameStats.m_iPlayerRows[0] > GameStats.m_iPlayerRows[1])
            {
                GameStats.SetWinner(0, false);
            }
            else if (GameStats.m_iPlayerRows[0] < GameStats.m_iPlayerRows[1])
            {
                GameStats.SetWinner(1, false);
            }
            else
            {
                //The rows are the same
                if (GameStats.m_fPlayerScore[0] > GameStats.m_fPlayerScore[1])
                {
                    GameStats.SetWinner(0, false);
                }
                else
                {
                    GameStats.SetWinner(1, false);
                }
            }
            m_GameData.SetScore(m_GameData.GetCurrentPlayerProfile().m_sName, Mathf.RoundToInt(GameStats.m_fPlayerScore[0] + GameStats.m_fAddedScore[0]));
            if (m_GameData.GetCurrentPlayerProfile().m_iOpponent == Opponent.Human)
            {
                m_GameData.SetScore(m_GameData.GetSecondPlayer().m_sName, Mathf.RoundToInt(GameStats.m_fPlayerScore[1] + GameStats.m_fAddedScore[1]));
            }
        }
    }


}

/// <summary>
/// True only when every cylinder holds at least four balls; a board with no cylinders counts as
/// full.
/// </summary>
private bool isBoardFull()
{
	Cylinder column = null;
	bool B = true;
	for(int i = 0 ; i< m_BuildLevel.m_goCylinderInst.Length ; i++)
	{
		column = m_BuildLevel.m_goCylinderInst[i].GetComponent<Cylinder>();
		
		if(column.m_Balls.Count < 4)
		{
			B = false;
			break;
		}
	}
	
	return B;
}

/// <summary>
/// True when B starts a run of four or more of its owner's balls in some direction. CheckDirection
/// only walks forward, so a line of exactly four is found only from its two end balls.
/// </summary>
public bool CheckSurround(Ball B)
{
	int Count = 0;
	for(int x = -1 ; x <2 ; x++)
	{
		for(int y = -1 ; y <2 ; y++)
		{
			for(int z = -1 ; z <2 ; z++)
			{
				Vector3 v3 = Vector3.right*x + Vector3.up*y+ Vector3.forward*z;
				if(v3 != Vector3.zero)
				{
					Count = CheckDirection(B.m_v3Pos,v3,B.PlayerID);
					if(CheckCount(Count))
					{
						return true;
					}
				}
			}
		}
	}
	
	return false;
}

/// <summary>
/// Same scan as CheckSurround, but returns the first direction (x, then y, then z, each from -1
/// upward) that gives a run of four, with the start at v3BallPos. With no run, both fields stay
/// zero.
/// </summary>
public FourInARow GetFourInARow(Vector3 v3BallPos, int PlayerID)
{
	FourInARow FIAR = new FourInARow();
	int Count = 0;
	for(int x = -1 ; x <2 ; x++)
	{
		for(int y = -1 ; y <2 ; y++)
		{
			for(int z = -1 ; z <2 ; z++)
			{
				Vector3 v3 = Vector3.right*x + Vector3.up*y+ Vector3.forward*z;
				if(v3 != Vector3.zero)
				{
					Count = CheckDirection(v3BallPos,v3,PlayerID);
					if(CheckCount(Count))
					{
						FIAR.v3Pos = v3BallPos;
						FIAR.v3Dir = v3;
						return FIAR;
					}
				}
			}
		}
	}
	
	return FIAR;
}

public FourInARow GetFourInARow(Ball B)
{
	return GetFourInARow(B.m_v3Pos,B.PlayerID);
}

/// <summary>
/// Like the two-argument version, but treats v3AddBall as holding a ball of AddBallPlayerID, so
/// CalcScore can test lines the new ball would complete before it exists. The start cell is taken
/// to belong to iPlayerID without being checked.
/// </summary>
public FourInARow GetFourInARow(Vector3 v3Pos, int iPlayerID, Vector3 v3AddBall, int AddBallPlayerID)
{
	FourInARow FIAR = new FourInARow();
	Vector3 v3 = v3Pos;
	int Player = iPlayerID;
	int Count = 0;
	for(int x = -1 ; x <2 ; x++)
	{
		for(int y = -1 ; y <2 ; y++)
		{
			for(int z = -1 ; z <2 ; z++)
			{
				Vector3 v32 = Vector3.right*x + Vector3.up*y+ Vector3.forward*z;
				if(v32 != Vector3.zero)
				{
					Count = CheckDirection(v3,v32,Player,v3AddBall ,AddBallPlayerID);
					if(CheckCount(Count))
					{
						FIAR.v3Pos = v3;
						FIAR.v3Dir = v32;
						return FIAR;
					}
				}
			}
		}
	}
	
	return FIAR;
}

/// <summary>
/// A run counts as a line at four or more; CheckDirection can return up to 7.
/// </summary>
public bool CheckCount(int Count)
{
	if (Count >= 4)
	{
		return true;
	}
	return false;
}

/// <summary>
/// Counts the ball at v3Pos plus consecutive balls of iPlayer, stepping by v3Dir and stopping at an
/// empty cell, the board edge or another owner's ball, after at most six steps. Example: from
/// (0,0,0) along (1,0,0), with iPlayer's balls at x 1, 2 and 3 and none at x 4, the result is 4.
/// </summary>
public int CheckDirection(Vector3 v3Pos, Vector3 v3Dir, int iPlayer)
{
	int Counts = 1;
	int i = 0;
	bool B = true;
	while(B && i <6)
	{
		i++;
		Ball ball = GetBallAtPos(v3Pos+v3Dir*Counts);
		if(ball != null)
		{
			if(ball.PlayerID == iPlayer)
			{
				Counts ++;
			}
			else
			{
				B = false;
			}
		}
		else
		{
			B = false;
		}
	}
	return Counts;
}

/// <summary>
/// Same walk, but the cell equal to v3AddBall counts as holding iAddBallPID's ball, whatever
/// GetBallAtPos finds there.
/// </summary>
public int CheckDirection(Vector3 v3Pos, Vector3 v3Dir, int iPlayer, Vector3 v3AddBall, int iAddBallPID)
{
	int Counts = 1;
	int i = 0;
	bool B = true;
	while(B && i <6)
	{
		i++;
		Ball ball = null;
		Vector3 pos = v3Pos+v3Dir*Counts;
		ball = GetBallAtPos(pos);
		if(ball != null || pos == v3AddBall)
		{
			if(pos == v3AddBall)
			{
				if(iAddBallPID == iPlayer)
				{
					Counts ++;
				}
				else
				{
					B = false;
				}
			}
			else if(ball.PlayerID == iPlayer)
			{
				Counts ++;
			}
			else
			{
				B = false;
			}
		}
		else
		{
			B = false;
		}
	}
	return Counts;
}

/// <summary>
/// Coordinates are cut to int: x and z choose the cylinder, and y is the index in its stack, 0 at
/// the bottom. Returns null for cells off the board, below zero or above the top ball.
/// </summary>
public Ball GetBallAtPos(Vector3 v3Pos)
{
	Cylinder c = GetCylinderAtPos((int)v3Pos.x,(int)v3Pos.z);
	if(c == null)
	{
		return null;
	}
	if(c.m_Balls.Count > (int)v3Pos.y && (int)v3Pos.y >= 0)
	{
		return c.m_Balls[(int)v3Pos.y].GetComponent<Ball>();
	}
	else
	{
		return null;
	}
}

/// <summary>
/// Linear search that walks m_Cylinder for as many entries as m_goCylinderInst has, so the two
/// arrays must line up index for index. Returns null when no cylinder has these coordinates.
/// </summary>
public Cylinder GetCylinderAtPos(int x, int z)
{
	for(int i = 0 ; i < m_BuildLevel.m_goCylinderInst.Length ; i++)
	{
		Cylinder c = m_BuildLevel.m_Cylinder[i];
		if(c.x == x && c.z == z)
		{
			return c;
		}
	}
	return null;
}

/// <summary>
/// Same search, returning the array index, or -1 when none matches.
/// </summary>
public int GetCylinderAtPosIndex(int x, int z)
{
	for(int i = 0 ; i < m_BuildLevel.m_goCylinderInst.Length ; i++)
	{
		Cylinder c = m_BuildLevel.m_Cylinder[i];
		if(c.x == x && c.z == z)
		{
			return i;
		}
	}
	return -1;
}

/// <summary>
/// Flattens the board to 64 floats, four per cylinder at index cylinder*4 + level: 0 for owner 0, 1
/// for any other owner, 0.5 for an empty level. Example: cylinder 2, level 3 is entry 11. It fits
/// at most 16 cylinders, and the attribute lets it be run from the Inspector menu.
/// </summary>
[ContextMenu("GIVE ME BOARD STATUS ARRAY")]
public float[] GetGameBoardStatus()
{
	float[] array = new float[64];
	for(int i = 0 ; i < m_BuildLevel.m_goCylinderInst.Length ; i++)
	{
		Cylinder c = m_BuildLevel.m_Cylinder[i];
		for(int BallCount = 0 ; BallCount < c.m_Balls.Count ; BallCount ++)
		{
			Ball b = c.m_Balls[BallCount].GetComponent<Ball>();
			
			if(b.PlayerID == 0)
			{
				array[i*4 + BallCount] = 0;
			}
			else
			{
				array[i*4 + BallCount] = 1;
			}
		}

		if(c.m_Balls.Count <4)
		{
			int Start =  c.m_Balls.Count;
			for(int y = Start; y <4 ; y++)
			{
				array[i*4 + y] = 0.5f;
			}
		}
	}

	return array;
}

/// <summary>
/// Countdown before the CPU moves, or, against a human, before a click is accepted.
/// </summary>
public float m_fKITime = 1f;

/// <summary>
/// Random.Range with ints excludes its upper bound, so the next CPU delay is 1 or 2 seconds, or 0.5
/// in self-play. The CPU's chosen position is mapped back to a cylinder by its x and z.
/// </summary>
private void CpuTurn()
{
	m_fKITime = Random.Range(1,3);
	if(m_bLetThemPlay)
	{
		m_fKITime = 0.5f;
	}
	
	Vector3 v3 = m_CylinderKI.GetCylinderToPlaceBallOn();
	
	PlaceBall(GetCylinderAtPos((int)v3.x,(int)v3.z));
}

public float[] CylinderRatings = new float[16];
public float[] NextHighesRating = new float[16];
public float[] Predict = new float[16];
public float[] MyRates = new float[16];
public float[] AfterSetPredictrate = new float[16];
/// <summary>
/// Turn clock in seconds, reset to 30 when each turn starts; CalcScore adds timer/30*100, so
/// placing with 15 seconds left gives 50 points.
/// </summary>
public float m_fTimer = 30f;

/// <summary>
/// Index of the highest positive rating among cylinders with room; the first of equal ratings wins,
/// and 0 is returned when no open cylinder rates above 0. Places is indexed like
/// m_BuildLevel.m_Cylinder.
/// </summary>
public int GetHighestIndex(float[] Places)
{
	int Index = 0;
	float Highest = 0;
	
	
	for(int i = 0;i<Places.Length; i++)
	{
		if(Places[i] > Highest)
		{
			if(m_BuildLevel.m_Cylinder[i].m_Balls.Count < 4)
			{
				Index = i;
				Highest = Places[i];
			}
		}
	}
	return Index;
}

/// <summary>
/// Walks the ratings like GetHighestIndex, but each improvement is taken only by chance: always on
/// hard, when a roll beats 0.4 on normal (about 60%), and when a roll beats 0.6 on easy (about
/// 40%). A refused cell still raises Highest, so only a later, higher cell can be taken. Example on
/// normal with [5, 8, 3]: 5 is taken, 8 is refused, 3 is below 8, so the result is 0.
/// </summary>
public int GetProbablyhighest(float[] Places)
{
	Difficultiy D = m_GameData.GetCurrentPlayerProfile().m_iDifficulti;
	if(m_bLetThemPlay)
	{
		// Self-play picks easy, normal or hard at random on each call; Random.Range excludes 3, so
		// human is never drawn.
		D = (Difficultiy)Random.Range(0,3);
	}
	int Index = 0;
	float Highest = 0;
	for(int i = 0;i<Places.Length; i++)
	{
		if(Places[i] > Highest)
		{
			if(m_BuildLevel.m_Cylinder[i].m_Balls.Count < 4)
			{
				if(D == Difficultiy.hard || ((Random.Range(0f,1f) > 0.4f&& D == Difficultiy.normal) || (Random.Range(0f,1f) > 0.6f && D == Difficultiy.easy)))
				{
					Index = i;
					Highest = Places[i];
				}
				else
				{

					Highest = Places[i];
				}
			}
		}
	}
	return Index;
}

/// <summary>
/// CalcScore runs first because it needs the level the ball will take (the current stack count) and
/// whose turn it is, and both change below.
/// </summary>
private void PlaceBall(Cylinder C)
{
	CalcScore(C);

	// The ball spawns above the cylinder, raised by its box collider height, with a small downward
	// push; Update waits for it to settle through m_bBallsDropped.
	GameObject goBall = Instantiate(m_goBallPrefab,C.gameObject.transform.position+Vector3.up * C.gameObject.GetComponent<BoxCollider>().size.y,Quaternion.identity) as GameObject;
	goBall.rigidbody.velocity +=Vector3.down*0.2f;
	m_goLastBall = goBall;
	Ball _ball = goBall.GetComponent<Ball>();
	_ball.m_Cylinder = C;
	// The ball's logical cell is fixed before the add: its level equals the number of balls
	// already on the cylinder.
	_ball.m_v3Pos = new Vector3(C.x,C.m_Balls.Count,C.z);
	C.m_Balls.Add(goBall);
   // Each placement lowers the mover's ball count; hundretballs ends once both counts are at or
   // below zero.
   if(m_bPlayer1)
   {
        GameStats.m_iPlayerBallCount[0]--;
   }
   else
   {
        GameStats.m_iPlayerBallCount[1]--;
   }
   
	
	// Owner 0 gets m_MatWood and owner 1 gets m_MatDarkWood, then the turn passes.
	if(m_bPlayer1)
	{
		_ball.PlayerID = 0;
		m_bPlayer1 = false;
		m_bPlayer2 = !m_bPlayer1;
		_ball.m_Renderer.sharedMaterial = m_MatWood;
	}
	else
	{
		_ball.PlayerID = 1;
		m_bPlayer1 = true;
		m_bPlayer2 = !m_bPlayer1;
		
		_ball.m_Renderer.sharedMaterial = m_MatDarkWood;
	}
	
	// Clearing both flags makes Update wait for the drop and then run GameOverCheck for the next
	// turn.
	m_bTurn = false;
	m_BuildLevel.m_bBallsDropped = false;
}

/// <summary>
/// Sums a time bonus, a position bonus from CylinderKI's ratings and, outside hundretballs, 1000
/// per line the new ball completes, then adds the total to the mover's GameStats score. Example: 15
/// seconds left (50), a rating equal to the highest (1000) and one completed line (1000) give 2050.
/// </summary>
private void CalcScore(Cylinder C)
{
	// The returned position is discarded; on owner 0's turn only the call itself happens here,
	// before CylinderKI's ratings are read below.
	if(m_bPlayer1)
	{
		m_CylinderKI.GetCylinderToPlaceBallOn();
	}
	
	float Score = 0;
	
	Score += m_fTimer/30f*100f;
	
	Vector3 v3 = new Vector3(C.x,C.m_Balls.Count,C.z);
	
	float Rating = m_CylinderKI.GetRatingFromPos(ref m_CylinderKI.m_BothPlaceRatings,v3);
	// Position bonus scaled to 1000 by the highest rating; e.g. a rating half of the highest adds
	// 500. With no cell rated above 0 there is no bonus.
	if(m_CylinderKI.m_fHighestRating > 0)
	{
		Score += 1000f * Rating/m_CylinderKI.m_fHighestRating;
	}
    if (m_GameData.GetCurrentPlayerProfile().m_iGameMode != Game.GameMode.hundretballs)
    {
        // Collects candidate lines: one starting at the new cell, and one starting at each
        // existing ball, each found as if the new ball were already placed for the mover.
        List<FourInARow> FIARList = new List<FourInARow>();
        Vector3 v3Ball = new Vector3(C.x, C.m_Balls.Count, C.z);
        FourInARow FIAR = new FourInARow();
        if (m_bPlayer1)
        {
            FIAR = GetFourInARow(v3Ball, 0, v3Ball, 0);
        }
        else
        {
            FIAR = GetFourInARow(v3Ball, 1, v3Ball, 1);
        }
        FIARList.Add(FIAR);

        FourInARow FIAR2 = FIAR;
        for (int ii = 0; ii < m_BuildLevel.m_goCylinderInst.Length; ii++)
        {
            Cylinder column = m_BuildLevel.m_Cylinder[ii];
            for (int i = 0; i < column.m_Balls.Count; i++)
            {
                Ball b = column.m_Balls[i].GetComponent<Ball>();
                if (m_bPlayer1)
                {
                    FIAR2 = GetFourInARow(b.m_v3Pos, b.PlayerID, v3Ball, 0);
                }
                else
                {
                    FIAR2 = GetFourInARow(b.m_v3Pos, b.PlayerID, v3Ball, 1);
                }
                if (FIAR2.v3Pos != Vector3.zero || FIAR2.v3Dir != Vector3.zero)
                {
                    FIARList.Add(FIAR2);
                }
            }
            // The last result of each column is added again; the duplicate pass below removes such
            // repeats.
            if (FIAR2.v3Pos != Vector3.zero || FIAR2.v3Dir != Vector3.zero)
            {
                FIARList.Add(FIAR2);
            }
        }
        // Drops duplicate lines and the same line found from its other end, so one row is not
        // counted from both its ends.
        for (int ii = FIARList.Count - 1; ii >= 0; ii--)
        {
             for (int i = FIARList.Count - 1; i >= 0; i--)
             {
                 if (FIARList[ii].v3Dir == FIARList[i].v3Dir && FIARList[ii].v3Pos == FIARList[i].v3Pos && ii != i)
                 {
                     FIARList.RemoveAt(i);
                     break;
                 }
                 else if (FIARList[ii].v3Dir == FIARList[i].v3Dir * -1 && FIARList[ii].v3Pos == FIARList[i].v3Pos + FIARList[i].v3Dir * 3)
                 {
                     FIARList.RemoveAt(i);
                     break;
                 }
             }
        }
        // Each remaining line that passes through the new cell is worth 1000 points and one row.
        for (int i = FIARList.Count - 1; i >= 0; i--)
		{
            CheckIfThisIsThisBall(v3Ball, FIARList[i], ref Score);
		}
    }
	if(m_bPlayer1)
	{
        GameStats.AddScore(0, Score);
	}
	else
	{
        GameStats.AddScore(1, Score);
	}
}

/// <summary>
/// Walks five cells from the line's start (the four of the line and one more) and reports whether
/// the new cell is among them. A hit adds 1000 to Score and one row to the mover; lines with no
/// direction never hit.
/// </summary>
private bool CheckIfThisIsThisBall(Vector3 v3AddBall, FourInARow FIAR, ref float Score)
{
	bool Hit = false;
	if(FIAR.v3Dir != Vector3.zero)
	{
		Vector3 v3Run = FIAR.v3Pos;
		for(int ii = 0 ; (!Hit) && ii <5 ; ii++)
		{
			v3Run = FIAR.v3Pos + FIAR.v3Dir*ii;
			if(v3Run == v3AddBall)
			{
				Hit = true;
			}
		}
	}
	if(Hit)
	{
		Score += 1000;
		if(m_bPlayer1)
		{
            GameStats.m_iPlayerRows[0]++;
		}
		else
		{
            GameStats.m_iPlayerRows[1]++;
		}
	}
	
	return Hit;
}

/// <summary>
/// Editor view: draws an icon named after each cylinder's index, such as 0.tif, at that cylinder's
/// position.
/// </summary>
private void OnDrawGizmos()
{
	if(m_BuildLevel != null)
	{
		for(int i = 0 ; i < m_BuildLevel.m_goCylinderInst.Length ;i++)
		{
			Gizmos.DrawIcon(m_BuildLevel.m_goCylinderInst[i].transform.position,i+".tif");
		}
	}
}

/// <summary>
/// Finds B's line and, unless all four of its balls are already marked, marks them and spawns
/// m_goWinParticle on each; a ball with no line is skipped.
/// </summary>
private void MarkWinningBalls(Ball B)
{
	FourInARow FIAR = GetFourInARow(B);
	Debug.Log(FIAR.v3Dir+" "+FIAR.v3Pos);
	if(FIAR.v3Dir == Vector3.zero)
	{
		Debug.Log("return");
		return;
	}
	Vector3 v3 = Vector3.zero;
	Ball B2 = null;
	int MarkedCount = 0;
	
	for(int ii = 0 ; ii < 4 ; ii++)
	{
		v3 = FIAR.v3Pos +FIAR.v3Dir*ii;
		B2 = GetBallAtPos(v3);
		if(B2.m_bMarked)
		{
			MarkedCount ++;
		}
	}
	//No new Ball in the Row
	if(MarkedCount >= 4)
	{
		return;
	}
	
	for(int ii = 0 ; ii < 4 ; ii++)
	{
		v3 = FIAR.v3Pos +FIAR.v3Dir*ii;
		B2 = GetBallAtPos(v3);
		
		B2.m_bMarked = true;
		if(B2 != null)
		{
			Instantiate(m_goWinParticle,B2.gameObject.transform.position,Quaternion.identity);
		}
	}
	
	
}

/// <summary>
/// Collects every ball on any line of four first and removes them only after the scan, so the
/// m_Balls lists are not changed while being walked. Each pass credits one row and 1000 points to
/// the owner of the first collected ball, however many lines were found, and sets m_bRowDestroyed
/// so Update scans again next frame.
/// </summary>
private void DestroyBallsInARow()
{
	m_bRowDestroyed = false;
	List<GameObject> Balls = new List<GameObject>();
	for(int ii = 0 ; ii<m_BuildLevel.m_goCylinderInst.Length ; ii++)
	{
		Cylinder column = m_BuildLevel.m_Cylinder[ii];
		for(int i = 0 ; i < column.m_Balls.Count ; i++)
		{
			Ball B = column.m_Balls[i].GetComponent<Ball>();
			
			if(CheckSurround(B))
			{
				FourInARow FIAR = GetFourInARow(B);
				for(int ij = 0 ; ij <  4 ; ij++)
				{
					Ball b = GetBallAtPos(FIAR.v3Pos+FIAR.v3Dir*ij);
					Instantiate(m_goWinParticle,b.gameObject.transform.position,Quaternion.identity);
					// A line is found from both of its ends; each ball is removed once.
					if(b != null && !Balls.Contains(b.gameObject))
					{
						Balls.Add(b.gameObject);
					}
				}
				
				m_bRowDestroyed = true;
			}
		}
	}
    if (Balls.Count > 0)
    {
        Ball k = Balls[0].GetComponent<Ball>();

        GameStats.AddScore(k.PlayerID, 1000);
        GameStats.m_iPlayerRows[k.PlayerID]++;
    }
	for(int i = 0 ; i <Balls.Count ; i++)
	{
		Ball B = Balls[i].GetComponent<Ball>();
		
		B.m_Cylinder.DestroyBall(B);
		
	}
}

/// <summary>
/// Pulses the specular grey of m_MatToAnimate while the game is over. f = (sin(t) + 1) * 0.3 + 0.25
/// swings between 0.25 and 0.85, and t advances 2 per second, so one cycle takes about 3.1 seconds.
/// </summary>
private void AnimateMaterial()
{
	if(m_MatToAnimate != null)
	{
		m_fAnimateTime+= Time.deltaTime*2f;
		float f = 0;
		f = (Mathf.Sin(m_fAnimateTime) +1)*0.3f+0.25f;
		
		m_MatToAnimate.SetColor("_SpecColor",new Color(f,f,f,1));
	}
}
}

/// <summary>
/// Orders PlayerScore entries by m_iScore, lowest first when used for sorting.
/// </summary>
class ScoreComparer : IComparer<PlayerScore> 
{ 
   public int Compare(PlayerScore obj1, PlayerScore obj2) 
   {
      float left = obj1.m_iScore;
      float right  = obj2.m_iScore;      
      return left.CompareTo(right);   
   } 
} 
