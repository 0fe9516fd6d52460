/*
 * Marks the ball as settled the first time its rigidbody speed drops below 0.1, a one-way flag
 * that other code can poll. On every collision it plays a random wood-hit clip from the GameData
 * object, which Start finds by name.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	public int			  PlayerID;
	public Cylinder		  m_Cylinder;
	public Renderer		  m_Renderer;
	public bool			  m_bDropped = false;

	public GameData		  m_GameData;
	public AudioSource	  m_AudioSource;
	public Rigidbody	  m_RigidBody;
	
	public bool			  m_bMarked;

	public Vector3 m_v3Pos = Vector3.zero;

	// Use this for initialization
	void Start () {
		m_GameData				= GameObject.Find("GameData").GetComponent<GameData>();
	}

	// Update is called once per frame
	void Update () {
		if ( !m_bDropped )
		{
			if ( m_RigidBody.velocity.magnitude < 0.1f )
			{
				m_bDropped			= true;
			}
		}
	}

	void OnCollisionEnter ( Collision collision ) 
	{
		m_AudioSource.clip		= m_GameData.m_HitWoodClips[ Random.Range(0, m_GameData.m_HitWoodClips.Length)];
		m_AudioSource.Play ();
	}
	
}
