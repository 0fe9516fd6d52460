/*
 * Chooses where the computer player drops its next ball on the 4 by 4 by 4 board, as a position
 * whose x and z are a cylinder's grid coordinates and whose y is the height. Every four-cell line
 * is scored once from the computer's side and once from its opponent's, and each free cell
 * collects points from every line through it. The two scores are then summed per cell. The pick
 * blocks a playable opponent cell scoring 50 or more, otherwise takes the best playable summed
 * cell as shaped by the profile difficulty, falling back to the single-side lists and then to the
 * first cylinder with room.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlaceRating
{
	public Vector3 v3Pos;
	public float fRating;
	
	public PlaceRating ( Vector3 Pos, float Rating )
	{
		
		v3Pos = Pos;
		fRating = Rating;
	}
}

public class CylinderKI : MonoBehaviour
{
	public Game 					m_Game;
	public List<PlaceRating>		m_OwnPlaceRatings;
	public List<PlaceRating>		m_EnemyPlaceRatings;
	public List<PlaceRating>		m_BothPlaceRatings;
	
	public float					m_fHighestRating;

	int 							m_Me;
	int								m_Enemy = 1;
	bool							m_bSBWon;
	int								m_iWinnigPlayer;
	
	/// <summary>
	/// These numeric values are not used as ratings; CheckCylinderRow maps each status to its own
	/// factor.
	/// </summary>
	enum RowStatus
	{
		mixed = 0,
		free = 1,
		mine = 2,
		enemy = 5
	}
	// Use this for initialization
	void Start () 
	{
		m_Game = gameObject.GetComponent<Game>();
	
	}
	

	public Vector3 GetCylinderToPlaceBallOn ()
	{
		
		m_OwnPlaceRatings 	= new List<PlaceRating>(64);
		m_EnemyPlaceRatings	= new List<PlaceRating>(64);
		m_BothPlaceRatings	= new List<PlaceRating>(64);

		if ( m_Game.m_bPlayer1 )
		{
			m_Me = 0;									
			m_Enemy  = 1;
		}
		else
		{
			m_Me = 1;									
			m_Enemy  = 0;
		}
		
		IterateRows( m_Me, ref m_OwnPlaceRatings); 
		
		IterateRows( m_Enemy, ref m_EnemyPlaceRatings);
		
		// Both lists hold the same free cells in the same order, because the same lines are walked
		// over the same board and a cell is appended when first seen. One index therefore serves
		// both lists.
		int iLoops = m_OwnPlaceRatings.Count;
		for ( int i = 0; i < iLoops; i++ )
		{
			RatePlace ( ref m_BothPlaceRatings,  m_EnemyPlaceRatings[i].v3Pos, m_EnemyPlaceRatings[i].fRating );
			RatePlace ( ref m_BothPlaceRatings, m_OwnPlaceRatings[i].v3Pos, m_OwnPlaceRatings[i].fRating );
			
		}
		
		// Taken before GetBallPosToLie, which zeroes ratings while searching; without difficulty,
		// so it is the true maximum, or 0 when no cell rates above 0.
		PlaceRating Highest = GetHighestRating ( ref m_BothPlaceRatings,false );
		m_fHighestRating = Highest == null ? 0 : Highest.fRating;
		return GetBallPosToLie ();
		
	}
	
	/*
	 * 0	1	2	3
	   4	5	6	7
	   8	9	10	11
	   12	13	14	15
	   
	 */
	public void IterateRows ( int iPlayerID, ref List<PlaceRating> PR )
		
	{
		//iterate four in a row in all height
		
		for ( int i = 0; i < 4; i++ )
		{
			// At each height this covers four lines along x from cylinders 0 to 3 (x 0, z 0 to 3),
			// four lines along z from cylinders 0, 4, 8 and 12, and the two flat diagonals.
			CheckCylinderRow ( 0, i, Vector3.right, ref PR, iPlayerID );	//when x axis is free 
			CheckCylinderRow ( 1, i, Vector3.right, ref PR, iPlayerID );	//when x axis is free 
			CheckCylinderRow ( 2, i, Vector3.right, ref PR, iPlayerID );	//when x axis is free 
			CheckCylinderRow ( 3, i, Vector3.right, ref PR, iPlayerID );	//when x axis is free 
			
			CheckCylinderRow ( 0, i, Vector3.forward, ref PR, iPlayerID );	//when z axis is free 
			CheckCylinderRow ( 4, i, Vector3.forward, ref PR, iPlayerID );	//when z axis is free 
			CheckCylinderRow ( 8, i, Vector3.forward, ref PR, iPlayerID );	//when z axis is free 
			CheckCylinderRow ( 12, i, Vector3.forward, ref PR, iPlayerID );	//when z axis is free 
			
			CheckCylinderRow ( 0, i, Vector3.forward + Vector3.right, ref PR, iPlayerID );	
			CheckCylinderRow ( 3, i, Vector3.back + Vector3.right, ref PR, iPlayerID );	
			
				// Rising lines start at height 0 and climb one step per cell, so they are walked
				// only once. With 16 cylinders that adds 36 rising lines to the 40 flat ones, the
				// cube's 76.
				if ( i == 0 )
			{
						
				CheckCylinderRow ( 0, i, Vector3.right + Vector3.up, ref PR, iPlayerID );	//when x axis is free 
				CheckCylinderRow ( 1, i, Vector3.right + Vector3.up, ref PR, iPlayerID );	//when x axis is free 
				CheckCylinderRow ( 2, i, Vector3.right + Vector3.up, ref PR, iPlayerID );	//when x axis is free 
				CheckCylinderRow ( 3, i, Vector3.right + Vector3.up, ref PR, iPlayerID );	//when x axis is free 
				
				CheckCylinderRow ( 0, i, Vector3.forward + Vector3.up, ref PR, iPlayerID );	//when z axis is free 
				CheckCylinderRow ( 4, i, Vector3.forward + Vector3.up, ref PR, iPlayerID );	//when z axis is free 
				CheckCylinderRow ( 8, i, Vector3.forward + Vector3.up, ref PR, iPlayerID );	//when z axis is free 
				CheckCylinderRow ( 12, i, Vector3.forward + Vector3.up, ref PR, iPlayerID );	//when z axis is free 
				
				CheckCylinderRow ( 12, i, Vector3.left + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 13, i, Vector3.left + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 14, i, Vector3.left + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 15, i, Vector3.left + Vector3.up, ref PR, iPlayerID );	
				
					
				CheckCylinderRow ( 3, i, Vector3.back + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 7, i, Vector3.back + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 11, i, Vector3.back + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 15, i, Vector3.back + Vector3.up, ref PR, iPlayerID );	
				
				for ( int J = 0; J < m_Game.m_BuildLevel.m_goCylinderInst.Length; J++ )
				{
					CheckCylinderRow ( J, 0, Vector3.up, ref PR, iPlayerID );	
				}
				CheckCylinderRow ( 0, 0, Vector3.forward + Vector3.right + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 3, 0, Vector3.back + Vector3.right + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 12, 0, Vector3.forward + Vector3.left + Vector3.up, ref PR, iPlayerID );	
				CheckCylinderRow ( 15, 0, Vector3.back + Vector3.left + Vector3.up, ref PR, iPlayerID ); 
				
			}
		} 
	}
		
	
	/// <summary>
	/// Walks four cells along v3Dir, starting from the cylinder's column at iHeight. The first ball
	/// seen sets the row to mine or enemy relative to iPlayerID, and any later ball of another
	/// owner makes it mixed. iLineCounter starts at 1, gains one per ball matching the first owner
	/// and resets to 1 on a mismatch, so a clean row with two balls ends at 3.
	/// </summary>
	void CheckCylinderRow ( int iCylinderIndex, int iHeight, Vector3 v3Dir, ref List<PlaceRating> PR, int iPlayerID )
	{
					
		RowStatus 			iRowStatus 	= RowStatus.free;
		List<Vector3>		iFreeSpaces = new List<Vector3>();
		Cylinder			C			= m_Game.m_BuildLevel.m_Cylinder[iCylinderIndex];
		Ball				B;
		int					iPrevBallPlayerID = -1;
		int					iNextBallPlayerID = -1;
		
		int					iLineCounter = 1;
		Vector3				v3Pos;
		v3Pos.x		= C.x;
		v3Pos.y		= iHeight;
		v3Pos.z		= C.z;
		
		
		for ( int i = 0; i < 4; i++ ) 
		{
			Vector3		v3CalcPos = v3Pos + ( v3Dir * i);
			B			= m_Game.GetBallAtPos( v3CalcPos );
			if ( B == null ) 
			{
				iPrevBallPlayerID	= -1;
			}
			else 
			{
				iPrevBallPlayerID =  B.PlayerID;
			}
		
			if ( iPrevBallPlayerID == -1 )
			{
				iFreeSpaces.Add(  v3CalcPos );
			}
			else if ( iNextBallPlayerID == -1 ) 
			{
				iNextBallPlayerID = B.PlayerID;
				if ( iNextBallPlayerID == iPlayerID )
				{
					iRowStatus = RowStatus.mine;
				}
				else
				{
								iRowStatus = RowStatus.enemy;
						   }
				
			}
			
			if ( iPrevBallPlayerID != -1 )
				{
					if ( iPrevBallPlayerID == iNextBallPlayerID )
					{
						iLineCounter++;
					}
					else
					{
						iRowStatus = RowStatus.mixed;
						iLineCounter = 1;
					}
					
				}
			
		}
		
		// A count of five means all four cells hold the first owner's balls; the winner is only
		// stored in fields.
		if ( iLineCounter == 5 ) 
		{
			m_bSBWon				= true;
			m_iWinnigPlayer			= iNextBallPlayerID;
		
		}
		
		// Each free cell gets the status factor (free 1, mine 5, enemy and mixed 0) times the
		// counter, where a counter of 4 becomes 10. So an empty line gives 1, one own ball gives
		// 10, two give 15 and three give 5 * 10 = 50.
		for ( int i = 0; i < iFreeSpaces.Count; i++ )
		{
			
			float	fRating	= 0;
			if ( iRowStatus == RowStatus.free )
			{
				fRating = 1;
			}
			else if ( iRowStatus == RowStatus.enemy ) 
			{
				fRating = 0;
			}
			else if ( iRowStatus == RowStatus.mine ) 
			{
				fRating = 5;
			}
			else if ( iRowStatus == RowStatus.mixed ) 
			{
				fRating = 0;
			}

			if ( iLineCounter == 4 ) iLineCounter =10;

			RatePlace ( ref PR, iFreeSpaces[i], fRating * iLineCounter );

		}
	}
	
	/// <summary>
	/// Adds to the entry with exactly the same position or appends a new one, so a cell lying on
	/// several lines sums their ratings.
	/// </summary>
	void RatePlace ( ref List<PlaceRating> PR, Vector3 v3Pos, float fRating )
	{
		int iLoops = PR.Count;
		for ( int i = 0; i < iLoops; i++ )
		{
			if ( PR[i].v3Pos == v3Pos )
			{
				PR[i].fRating += fRating;
				return;
			}
		}
		
		PR.Add( new PlaceRating ( v3Pos, fRating ));
	}
	
	/// <summary>
	/// Returns the first entry with the largest rating above 0, or null if there is none. With
	/// bTakeDiff, hard always accepts a new maximum, normal accepts it when a roll exceeds 0.4 and
	/// easy when a roll exceeds 0.6. A rejected cell still raises the bar, so the result can be
	/// null even when positive ratings exist.
	/// </summary>
	PlaceRating GetHighestRating ( ref List<PlaceRating> PR, bool bTakeDiff = true  )
	{
	
		Game.Difficultiy Diff = m_Game.m_GameData.GetCurrentPlayerProfile().m_iDifficulti;
		
		
		int 			i;
		int				iLoops			= PR.Count;
		float			fHighestExCoord = 0;
		PlaceRating		HighestRating	= null;
		
		for ( i = 0; i < iLoops; i++ )
		{
			if ( PR[i].fRating > fHighestExCoord )  
			{
				if ( bTakeDiff ) {
				
						if ( Diff == Game.Difficultiy.hard ||
							(Random.Range(0f,1f) > 0.4f && Diff == Game.Difficultiy.normal) ||
							(Random.Range(0f,1f) > 0.6f && Diff == Game.Difficultiy.easy) ) 
						{
						
							fHighestExCoord = PR[i].fRating;
							HighestRating = PR[i];
						}
						else
						{
							fHighestExCoord = PR[i].fRating;
						}
				}
				else
				{
				
								fHighestExCoord = PR[i].fRating;
					HighestRating = PR[i];
						}     
				
			} 
					
			
		}
				
			
			return HighestRating;
		}
	
	
		Vector3 GetBallPosToLie  ()
	{

		
		Game.Difficultiy Diff = m_Game.m_GameData.GetCurrentPlayerProfile().m_iDifficulti;

	
		
		// An opponent cell rated 50 or more, such as the free cell of a line holding three
		// opponent balls, is blocked at once if it is playable and the difficulty roll passes.
		int iLoops 	=	m_EnemyPlaceRatings.Count;
		for ( int i = 0; i < iLoops; i++ )
		{
			if ( m_EnemyPlaceRatings[i].fRating >= 50 )
			{
			
				if ( CanYouLieThere(m_EnemyPlaceRatings[i].v3Pos))
				{
					
					if ( Diff == Game.Difficultiy.hard ||
								  (Random.Range(0f,1f) > 0.4f && Diff == Game.Difficultiy.normal) ||
							  (Random.Range(0f,1f) > 0.6f && Diff == Game.Difficultiy.easy) ) 
					{
						return m_EnemyPlaceRatings[i].v3Pos;	
					}
					
				}
				else 
				{
					
					// If that cell cannot be played yet, the cell beneath it in the summed list is
					// set to -1, so that filling it does not give the opponent the support it
					// needs.
					if ( Diff == Game.Difficultiy.hard ||
						(Random.Range(0f,1f) > 0.4f && Diff == Game.Difficultiy.normal) ||
						(Random.Range(0f,1f) > 0.6f && Diff == Game.Difficultiy.easy) ) 
					{
						NullBelow( m_EnemyPlaceRatings[i].v3Pos, ref m_BothPlaceRatings );
					}
					
				}
			
			}
			
		}

		
		// Each loop takes the current best cell, checks whether it can be played and zeroes it so
		// the next call moves on. Every loop ends with either a playable cell in Highest or null.
		// Zeroing summed entries leaves the single-side lists unchanged, since RatePlace made
		// separate objects for them.
		PlaceRating Highest = null;
		
		int			iCount	= 0;
		bool		bFound	= false;
		while ( !bFound ) 
		{
			Highest 	= GetHighestRating( ref m_BothPlaceRatings, true );
			if ( Highest == null ) break;
			
			bFound		= CanYouLieThere( Highest.v3Pos );
			Highest.fRating = 0;
			
			iCount++;
		}
		
		
		if ( !bFound )
		{
			iCount	= 0;
			while ( !bFound ) 
			{
				Highest 	= GetHighestRating( ref m_EnemyPlaceRatings, true );
				if ( Highest == null ) break;
				bFound		= CanYouLieThere( Highest.v3Pos );
				Highest.fRating = 0;
				
				iCount++;
			}
			
			if ( !bFound )
			{
				iCount	= 0;
				while ( !bFound ) 
				{
					Highest 	= GetHighestRating( ref m_OwnPlaceRatings, true );
					if ( Highest == null ) break;
					bFound		= CanYouLieThere( Highest.v3Pos );
					Highest.fRating = 0;
					
					iCount++;
				}
			}
			
		}
		

		
		// When no playable cell is found, the first cylinder with fewer than four balls is used,
		// at the height equal to its ball count.
		if ( Highest == null )
		{
		
			
			for ( int i = 0; i < m_Game.m_BuildLevel.m_Cylinder.Length; i++ )
			{
				if ( m_Game.m_BuildLevel.m_Cylinder[i].m_Balls.Count < 4 )
{
	return new Vector3 ( m_Game.m_BuildLevel.m_Cylinder[i].x, m_Game.m_BuildLevel.m_Cylinder[i].m_Balls.Count, m_Game.m_BuildLevel.m_Cylinder[i].z );
		
}
			}
		}
		
		return Highest.v3Pos;
	}
	
	/// <summary>
	/// A cell is playable when Game.GetBallAtPos finds it empty and it lies either on the floor or
	/// directly on top of another ball.
	/// </summary>
	bool CanYouLieThere ( Vector3 v3Pos )
	{
	
		if ( m_Game.GetBallAtPos ( v3Pos ) == null)
		{
			if ( v3Pos.y == 0 ) return true;
			if ( m_Game.GetBallAtPos( v3Pos + Vector3.down ) != null ) return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Sets every height of the given column to -1 in the list.
	/// </summary>
	void NullCylinder ( Vector3 v3Pos, ref List<PlaceRating> PR )
	{
		
		for ( int i= 0; i < PR.Count; i++ )
		{
			if ( PR[i].v3Pos.x == v3Pos.x && PR[i].v3Pos.z == v3Pos.z )
			{
				PR[i].fRating = -1;
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Sets only the cell one step below the given position.
	/// </summary>
	void NullBelow ( Vector3 v3Pos, ref List<PlaceRating> PR )
	{
		
		for ( int i= 0; i < PR.Count; i++ )
		{
			if ( PR[i].v3Pos.x == v3Pos.x && PR[i].v3Pos.z == v3Pos.z && PR[i].v3Pos.y == v3Pos.y-1 )
			{
				PR[i].fRating = -1;
				
			}
			
		}
		
		
	}
	
	
	
	
	/// <summary>
	/// Matches the exact position; a cell not in the list reads 0.
	/// </summary>
	public float GetRatingFromPos ( ref List<PlaceRating> PR, Vector3 v3Pos )
	{
	
		int		iLoops = PR.Count;
		
		for ( int i = 0; i < iLoops; i ++ )
		{
			
			if ( PR[i].v3Pos == v3Pos ) return PR[i].fRating;
			
		
		}
		return 0;
	}
}
