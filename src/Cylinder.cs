/*
 * Holds a column's grid coordinates and its ball objects. Removing a ball lowers the stored height
 * of each ball above it, so removing the ball at height 1 turns heights 2 and 3 into 1 and 2.
 */
using UnityEngine;

using System.Collections.Generic;



public class Cylinder : MonoBehaviour
{
	public int				x;
	public int				z;
	public List<GameObject>	m_Balls = new List<GameObject>();

	
	public int GetNextBallIndex ()
	{
		for ( int i = 0; i < m_Balls.Count; i++ )
		{
			if ( m_Balls[i] == null ) return i;
		}
		// With no null slot this returns 4, whatever the list length.
		return  4;
	}

	public void DestroyBall ( Ball B )
	{
			
		float fY	= B.m_v3Pos.y;
		m_Balls.Remove(B.gameObject);
		for ( int i = 0; i < m_Balls.Count; i ++ )
		{
			Ball	b = m_Balls[i].GetComponent<Ball>();
			if ( b.m_v3Pos.y > fY )
			{
				b.m_v3Pos.y--;
			}
		}
		Destroy(B.gameObject);
	}
}
