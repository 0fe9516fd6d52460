/*
 * Lays out a board and a 4 by 4 grid of cylinders under this object. It reuses instances already
 * stored in the serialized arrays and creates the rest, then offers lookups and bulk operations
 * over the balls those cylinders hold. Because the class runs in edit mode, setting m_bUpdate
 * rebuilds the layout every frame in the editor as well as in play. Each cylinder's x and z are
 * grid coordinates from 0 to 3, not world positions, and its array index is x * 4 + z.
 */
using UnityEngine;


[ExecuteInEditMode]
public class BuildLevel : MonoBehaviour {

	public float			m_fBaseHeight;
	[SerializeField]
	public GameObject		m_goBoardInst;
	public GameObject		m_goBoard;
	
	public float			m_fBoardHeight = 2;
	
	
	public float			m_fDistance = 4;
	
	
	[SerializeField]
	public GameObject[]		m_goCylinderInst = new GameObject[16];
	[SerializeField]
	public Cylinder[]		m_Cylinder = new Cylinder[16];

	public GameObject		m_goCylinder;


	public bool				m_bUpdate;

	public bool				m_bBallsDropped;
		// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if ( m_bUpdate )
		{
			CreateBoard();
		}
	}


	[ContextMenu("Create")]
	public void CreateBoard ()
	{
		
		if  ( m_goBoardInst == null )
		{
			m_goBoardInst		= (GameObject)Instantiate  ( m_goBoard, Vector3.zero + Vector3.up * m_fBaseHeight, Quaternion.identity  ); 
			m_goBoardInst.transform.parent = transform;
		
	
		}
		else
		{
			m_goBoardInst.transform.position		= Vector3.zero + Vector3.up * m_fBaseHeight;
			m_goBoardInst.transform.parent = transform;
		
		}
		
		
		// Starts the grid 1.5 spacings back on x and z so that it is centred on the origin. With
		// m_fDistance 4 the columns sit at -6, -2, 2 and 6, raised m_fBoardHeight above the board.
		Vector3 v3StartPos				= new Vector3( -1.5f * m_fDistance, m_fBaseHeight + m_fBoardHeight, -1.5f *m_fDistance);

		int		iCounter = 0;

		for (int x = 0; x< 4; x++)
		{
			for ( int z = 0; z< 4; z++)
			{
				if ( m_goCylinderInst.Length > iCounter )
				{
					// An existing instance is only moved and re-parented, so repeated rebuilds
					// keep the same cylinders and their ball lists.
					if ( m_goCylinderInst[iCounter] != null )
					{
						m_goCylinderInst[iCounter].transform.position = v3StartPos + new Vector3(x * m_fDistance, 0, z * m_fDistance );
						m_goCylinderInst[iCounter].transform.parent = transform;
						Cylinder	c	= m_goCylinderInst[iCounter].GetComponent<Cylinder>();
						m_Cylinder[iCounter] = m_goCylinderInst[iCounter].GetComponent<Cylinder>();
						c.x = x;
						c.z = z;
						
					}
					else 
					{
						m_goCylinderInst[ iCounter ]	= (GameObject)Instantiate  ( m_goCylinder, v3StartPos + new Vector3(x * m_fDistance, 0, z * m_fDistance ), Quaternion.identity  ); 
						m_Cylinder[ iCounter] = m_goCylinderInst[ iCounter].GetComponent<Cylinder>();
						m_goCylinderInst[iCounter].transform.parent = transform;
						Cylinder	c	= m_goCylinderInst[iCounter].GetComponent<Cylinder>();
					
						c.x = x;
						c.z = z;
						
					
					}
				}
				else
				{
					// A shorter serialized array grows to hold the new cylinder.
					System.Array.Resize( ref m_goCylinderInst, iCounter + 1 );
					m_goCylinderInst[ iCounter ]	= (GameObject)Instantiate  ( m_goCylinder, v3StartPos + new Vector3(x * m_fDistance, 0, z * m_fDistance ), Quaternion.identity  ); 
					m_Cylinder[ iCounter] = m_goCylinderInst[ iCounter].GetComponent<Cylinder>();
						m_goCylinderInst[iCounter].transform.parent = transform;
						Cylinder	c	= m_goCylinderInst[iCounter].GetComponent<Cylinder>();
					
						c.x = x;
						c.z = z;
					
				}
				
				iCounter++;
				
				
			}
			
		}
		
	}

	public void 	ClearLevel ( )
	{
		// m_Cylinder is indexed with the bound of m_goCylinderInst, so both arrays must be filled
		// to the same length. Balls are destroyed from the end of each list before the list is
		// emptied.
		for ( int J = 0; J < m_goCylinderInst.Length; J++ )
		{
			Cylinder	C	= m_Cylinder[J];
			for ( int i = C.m_Balls.Count - 1; i >= 0; i-- )
			{
				Destroy(C.m_Balls[i]);
			}
			C.m_Balls.Clear();		
		}
	}
	
	
	public int GetCylinderIndex ( Cylinder C )
	{
		for ( int i = 0; i < m_goCylinderInst.Length; i++ )
		{
			if ( m_Cylinder[i] == C )
			{
				return i;
			}
		}
		return -1;
	}
	
	public int GetCylinderIndex ( int X, int Z )
	{
		for ( int i = 0; i < m_goCylinderInst.Length; i++ )
		{
			Cylinder C	= m_Cylinder[i];
			 
			if ( C.x == X && C.z == Z )
			{
				return i;
			}
		}
		return -1;
	}


	/// <summary>
	/// Sets m_bBallsDropped to true only when every ball in every cylinder has settled. It stops at
	/// the first ball that is still moving, and with no balls at all the flag ends true.
	/// </summary>
	public void CheckIfBallsDropped (  )
	{

		bool bDropped = true;
		
		for ( int i = 0; i < m_goCylinderInst.Length; i++ )
		{
			Cylinder C	= m_Cylinder[i];
			for ( int b = 0; b < C.m_Balls.Count; b++ )
			{
				Ball B = C.m_Balls[b].GetComponent<Ball>();
				
				if ( !B.m_bDropped )
				{
					bDropped = false;
						break;
				}
			} 
			if ( !bDropped ) break;
		}

		m_bBallsDropped = bDropped;

	}
	
	
}
