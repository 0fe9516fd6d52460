// Stand-in for Unity's built-in components and assets (Camera, Rigidbody, BoxCollider, Physics,
// Renderer, Material, AudioSource, AudioClip, Animation): called members only. There is no renderer
// or sound: materials and clips are named blank placeholders that record what was set or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Rect rect = new Rect( 0, 0, 1, 1 );
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				// The stub finds the camera by the object name "Main Camera"; Unity's Camera.main
				// looks for the camera tagged MainCamera.
				GameObject go = GameObject.Find( "Main Camera" );
				return go == null ? null : go.camera;
			}
		}

		// One plain perspective projection over the whole screen, and its inverse.
		float Focal { get { return Screen.height * 0.5f / Mathf.Tan( fieldOfView * 0.5f * Mathf.Deg2Rad ); } }

		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			Vector3 l = Quaternion.Inverse( transform.rotation ) * ( position - transform.position );
			return new Vector3( Screen.width * 0.5f + Focal * l.x / l.z, Screen.height * 0.5f + Focal * l.y / l.z, l.z );
		}

		public Ray ScreenPointToRay( Vector3 position )
		{
			Vector3 d = new Vector3( position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, Focal );
			return new Ray( transform.position, transform.rotation * d );
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
	}

	public class Collision
	{
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3( 1, 1, 1 );
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest box (axis aligned, at the object's position plus center) that the ray crosses.
		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance )
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float fBest = distance;
			foreach( BoxCollider b in Engine.Live<BoxCollider>() )
			{
				// Every box is treated as axis-aligned at the object's position plus centre,
				// ignoring the object's rotation and scale, which Unity's colliders respect.
				Vector3 c = b.transform.position + b.center;
				float fMin = 0, fMax = fBest;
				bool bHit = true;
				for( int i = 0; i < 3 && bHit; i++ )
				{
					float lo = c[i] - b.size[i] * 0.5f, hi = c[i] + b.size[i] * 0.5f;
					if( System.Math.Abs( d[i] ) < 1e-6f )
					{
						bHit = origin[i] >= lo && origin[i] <= hi;
						continue;
					}
					float t1 = ( lo - origin[i] ) / d[i], t2 = ( hi - origin[i] ) / d[i];
					fMin = System.Math.Max( fMin, System.Math.Min( t1, t2 ) );
					fMax = System.Math.Min( fMax, System.Math.Max( t1, t2 ) );
					bHit = fMin <= fMax;
				}
				if( bHit )
				{
					fBest = fMin;
					hitInfo.collider = b;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material( string name ) { this.name = name; }
		public void SetColor( string propertyName, Color color ) { m_Colors[propertyName] = color; }
		public Color GetColor( string propertyName ) { return m_Colors.TryGetValue( propertyName, out Color c ) ? c : new Color(); }
	}

	public class AudioClip : Object
	{
		public AudioClip( string name ) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		AnimationClip m_Playing;

		public void AddClip( AnimationClip clip, string newName ) { clip.name = newName; m_Clips.Add( clip ); }
		public AnimationClip GetClip( string name ) { return m_Clips.Find( c => c.name == name ); }
		public bool Play() { m_Playing = clip; return clip != null; }
		public bool IsPlaying( string name ) { return m_Playing != null && m_Playing.name == name; }
	}
}
