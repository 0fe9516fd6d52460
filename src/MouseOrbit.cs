/*
 * Orbits a camera around m_tTarget at a fixed distance, either turning on its own or following
 * pointer drags. In LateUpdate a press records its start point, and once the held pointer has
 * moved beyond m_fDragDistance, each later frame passes axis input to CalcCamPos. Pausing the Game
 * stops manual orbiting but not auto-rotation.
 */
using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
	public Transform m_tTarget;
	private Vector3 m_v3Start = new Vector2();
	public string m_sInput ="Fire1";
	public string m_sAxisX = "Mouse X";
	public string m_sAxisY = "Mouse Y";
	public float m_fDistance = 20.0f;
	public float m_fDragDistance = 10.0f;
	public float m_fxSpeed = 120.0f;
	public float m_fySpeed = 120.0f;

	public float m_fyMinLimit = 20f;
	public float m_fyMaxLimit = 80f;
	
	private float m_fx = 0.0f;
	private float m_fy = 0.0f;
	public bool m_bDrag= false;
	public bool m_bAutoRotate=false;
	
	
	public Game m_Game=null;
	
	void Start ()
	{
		
		GameObject go = GameObject.Find("Game");
		if (go != null)
		{
			m_Game= go.GetComponent<Game>();
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer && Screen.width >=500)
		{
			// iOS screens at least 500 pixels wide use a larger drag threshold.
			m_fDragDistance = 50f;
		}

		Vector3 angles = transform.eulerAngles;
		// Starts from the current rotation so the first placement does not jump.
		m_fx = angles.y;
		m_fy = angles.x;

		// Make the rigid body not change rotation
		if (rigidbody){
			rigidbody.freezeRotation = true;
		}
		
		if (m_tTarget !=null)
		CalcCamPos();
	}
	
 
	void LateUpdate()
	{

		if (m_bAutoRotate)
		{
			if (m_tTarget !=null)
			{
				// Auto-rotation turns the yaw at m_fxSpeed × 0.02 degrees per second.
				m_fx +=(m_fxSpeed *0.02f) *Time.deltaTime;
				CalcCamPos();
			}
		}
		else
		{
			if( m_Game.m_bPause)
				return;       
			
			if(Input.GetButtonDown(m_sInput))
			{
				m_bDrag = false;
				m_v3Start = Input.mousePosition;
				
			}
			if( m_tTarget && Input.GetButton(m_sInput))
			{
				if(m_bDrag)
				{
					CalcCamPos();
				}
				else
				{
					// A press becomes a drag only after moving more than m_fDragDistance pixels,
					// so taps do not rotate the camera.
					if(Vector3.Distance(m_v3Start, Input.mousePosition) > m_fDragDistance)
					{
						m_bDrag = true;
					}
				}
				
			}
		}
	}
	
	[ContextMenu("Place")]
	public void CalcCamPos()
	{
		if (!m_bAutoRotate)
		{
			float fClamp=4;
			float inputX = Input.GetAxis(m_sAxisX);
			
			// Axis input is limited to ±4 per frame before scaling.
			if (inputX > fClamp ) inputX = fClamp;
			if (inputX < -fClamp ) inputX = -fClamp;
			
			float inputY = Input.GetAxis(m_sAxisY);
			
			if (inputY > fClamp ) inputY = fClamp;
			if (inputY < -fClamp ) inputY = -fClamp;
			
			m_fx += inputX * m_fxSpeed * 0.02f*Time.deltaTime;
			m_fy -= inputY * m_fySpeed * 0.02f*Time.deltaTime;
		}
		
		m_fy = ClampAngle(m_fy, m_fyMinLimit, m_fyMaxLimit);
		
		Quaternion rotation = Quaternion.Euler(m_fy, m_fx, 0);
		// Places the camera m_fDistance units behind the target along the rotated forward axis.
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -m_fDistance) + m_tTarget.position;
		
		transform.rotation = rotation;
		transform.position = position;
		
		
	}
	
	static float ClampAngle (float angle, float min, float max) {
		// Wraps the angle once by 360 and then clamps it, so the pitch stays between 20 and 80
		// with the default limits.
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}    
	
}
