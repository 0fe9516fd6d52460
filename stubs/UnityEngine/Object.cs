// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only the members that the scripts, the host and the tests call. Unity can't be had here.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_bDestroyed;

		// A destroyed object compares equal to null and is false as a bool, as in Unity.
		public static bool operator ==( Object a, Object b )
		{
			bool bANull = (object)a == null || a.m_bDestroyed;
			bool bBNull = (object)b == null || b.m_bDestroyed;
			if( bANull || bBNull ) return bANull && bBNull;
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return !( o == null ); }
		public override bool Equals( object o ) { return o is Object b ? this == b : ( o == null && this == null ); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object RawCopy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate( Object original ) { return Engine.Clone( original, null, null ); }
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) { return Engine.Clone( original, position, rotation ); }
		public static void Destroy( Object obj ) { Engine.Destroy( obj ); }
		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject ?? ( (Component)target ).gameObject;
			go.m_bKeep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_bActive = true;
		internal bool m_bPrefab;
		internal bool m_bKeep;

		public GameObject( string name ) : this( name, true ) { }

		internal GameObject( string name, bool bWithTransform )
		{
			this.name = name;
			if( bWithTransform )
			{
				AddComponent<Transform>();
				Engine.Add( this );
			}
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// Unity 3 semantics: an object's own flag, children keep theirs.
		public bool active
		{
			get { return m_bActive; }
			set { m_bActive = value; if( value ) Engine.Wake( this ); }
		}

		public void SetActiveRecursively( bool state )
		{
			active = state;
			foreach( Transform child in transform.m_Children.ToArray() ) child.gameObject.SetActiveRecursively( state );
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.m_GameObject = this;
			m_Components.Add( c );
			Engine.Wake( this );
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach( Component c in m_Components )
			{
				if( c is T t && !c.m_bDestroyed ) return t;
			}
			return null;
		}

		public static GameObject Find( string name ) { return Engine.Find( name ); }

		public void SendMessage( string methodName, object value, SendMessageOptions options )
		{
			if( m_bActive ) Engine.Send( this, methodName, value );
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_bAwoken;
		internal bool m_bStarted;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it calls no OnEnable or OnDisable, unlike Unity, which
		/// calls them when a behaviour is enabled or disabled.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke( string methodName, float time ) { Engine.Invoke( this, methodName, time ); }
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		/// <summary>
		/// A plain world-space field with no local position behind it, so moving a parent leaves
		/// its children where they are, unlike Unity, where children follow their parent's moves.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if( (object)m_Parent != null ) m_Parent.m_Children.RemoveAll( t => ReferenceEquals( t, this ) );
				m_Parent = value;
				if( (object)value != null ) value.m_Children.Add( this );
			}
		}
	}
}
