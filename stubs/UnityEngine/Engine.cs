// Stand-in for the Unity player loop: scenes, messages, frames, Instantiate and Destroy. Its public
// members are the calls that only the host makes (build a scene, run a frame, feed input), so the
// rest of the stand-in keeps Unity's own surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> s_Objects = new List<GameObject>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static List<Object> s_Destroy = new List<Object>();
		static List<(MonoBehaviour c, string name, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
		static Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static string s_sLoad;
		static bool s_bBuilding;

		/// <summary>Exceptions thrown by the scripts; each is logged and the frame goes on, as in Unity.</summary>
		public static List<Exception> Errors = new List<Exception>();

		/// <summary>Every live object of the scene, shown or not; prefabs are left out.</summary>
		public static List<GameObject> Objects { get { return s_Objects.FindAll( go => !go.m_bPrefab ); } }

		/// <summary>Clears every object, scene, timer and input, for a new run.</summary>
		public static void Reset()
		{
			s_Objects.Clear(); s_Scenes.Clear(); s_Destroy.Clear(); s_Invokes.Clear(); Errors.Clear();
			s_sLoad = null;
			Time.time = 0;
			Application.targetFrameRate = -1;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Input.Clear();
		}

		public static void RegisterScene( string name, Action build ) { s_Scenes[name] = build; }

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void Start( string scene ) { s_sLoad = scene; EndFrame(); }

		/// <summary>Takes an object and its children out of the scene: never found, never sent messages.</summary>
		public static void Prefab( GameObject go )
		{
			go.m_bPrefab = true;
			foreach( Transform t in go.transform.m_Children ) Prefab( t.gameObject );
		}

		public static void SetScreen( int width, int height ) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform( RuntimePlatform platform ) { Application.platform = platform; }
		public static void SetPlayerPrefsFile( string path ) { PlayerPrefs.Load( path ); }
		public static void PressKey( KeyCode key ) { Input.s_KeysDown.Add( key ); }
		public static void SetButton( string name, bool down ) { Input.SetButton( name, down ); }
		public static void MoveMouse( Vector3 position ) { Input.MoveMouse( position ); }

		/// <summary>NGUI's click: OnClick on the object, shown or not.</summary>
		public static void Click( GameObject go ) { Send( go, "OnClick", null ); }

		/// <summary>Runs one frame: Start, physics, Update, LateUpdate, Invoke, then destroys and loads.</summary>
		public static void Frame()
		{
			Time.deltaTime = 1f / ( Application.targetFrameRate > 0 ? Application.targetFrameRate : 60 );
			Time.time += Time.deltaTime;
			List<Component> comps = LiveComponents();
			foreach( Component c in comps )
			{
				if( !c.m_bStarted && Runs( c ) )
				{
					c.m_bStarted = true;
					Call( c, "Start", null );
				}
			}
			// A moving body comes to rest at this step and reports the hit.
			foreach( Component c in comps )
			{
				if( c is Rigidbody rb && Runs( rb ) && rb.velocity != Vector3.zero )
				{
					rb.velocity = Vector3.zero;
					Send( rb.gameObject, "OnCollisionEnter", new Collision() );
				}
			}
			foreach( Component c in comps ) if( c.m_bStarted && Runs( c ) ) Call( c, "Update", null );
			foreach( Component c in comps ) if( c.m_bStarted && Runs( c ) ) Call( c, "LateUpdate", null );
			for( int i = 0; i < s_Invokes.Count; )
			{
				var inv = s_Invokes[i];
				if( inv.time > Time.time + 1e-4f ) { i++; continue; }
				s_Invokes.RemoveAt( i );
				if( inv.c != null ) Call( inv.c, inv.name, null );
			}
			Input.EndFrame();
			EndFrame();
		}

		internal static void Add( GameObject go ) { s_Objects.Add( go ); }

		internal static GameObject Find( string name )
		{
			return s_Objects.Find( go => go.name == name && go.m_bActive && !go.m_bPrefab );
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach( Component c in LiveComponents() ) if( c is T t ) list.Add( t );
			return list;
		}

		static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach( GameObject go in s_Objects.ToArray() )
			{
				if( go.m_bActive && !go.m_bPrefab ) list.AddRange( go.m_Components );
			}
			return list;
		}

		static bool Runs( Component c )
		{
			return !c.m_bDestroyed && c.m_GameObject.m_bActive && !( c is Behaviour b && !b.enabled );
		}

		// Awake, once, on each component of an active scene object; a scene wakes after it is built.
		internal static void Wake( GameObject go )
		{
			if( s_bBuilding || go.m_bPrefab || !go.m_bActive || !s_Objects.Contains( go ) ) return;
			foreach( Component c in go.m_Components.ToArray() )
			{
				if( !c.m_bAwoken && go.m_bActive )
				{
					c.m_bAwoken = true;
					Call( c, "Awake", null );
				}
			}
		}

		internal static void Send( GameObject go, string name, object value )
		{
			foreach( Component c in go.m_Components.ToArray() )
			{
				if( !( c is Behaviour b && !b.enabled ) && !c.m_bDestroyed ) Call( c, name, value );
			}
		}

		static void Call( Component c, string name, object value )
		{
			MethodInfo m = Method( c.GetType(), name, value == null ? null : value.GetType() );
			if( m == null ) return;
			try
			{
				m.Invoke( c, m.GetParameters().Length == 0 ? null : new[] { value } );
			}
			catch( TargetInvocationException e )
			{
				Errors.Add( e.InnerException );
				Console.Error.WriteLine( e.InnerException );
			}
		}

		// A method of that name taking the value, else one taking nothing; public or private.
		static MethodInfo Method( Type type, string name, Type arg )
		{
			if( s_Methods.TryGetValue( ( type, name, arg ), out MethodInfo found ) ) return found;
			MethodInfo none = null;
			for( Type t = type; t != null && t != typeof( Component ); t = t.BaseType )
			{
				foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( m.Name != name ) continue;
					ParameterInfo[] p = m.GetParameters();
					if( p.Length == 0 ) none = none ?? m;
					else if( p.Length == 1 && ( arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsAssignableFrom( arg ) ) && found == null ) found = m;
				}
			}
			found = found ?? none;
			s_Methods[( type, name, arg )] = found;
			return found;
		}

		internal static void Invoke( MonoBehaviour c, string name, float time ) { s_Invokes.Add( ( c, name, Time.time + time ) ); }

		internal static void Destroy( Object obj ) { s_Destroy.Add( obj ); }

		internal static void LoadLevel( string name ) { s_sLoad = name; }

		static void EndFrame()
		{
			foreach( Object obj in s_Destroy.ToArray() )
			{
				if( obj is GameObject go ) Kill( go );
				else if( obj is Component c ) { c.m_bDestroyed = true; c.m_GameObject.m_Components.RemoveAll( x => ReferenceEquals( x, c ) ); }
			}
			s_Destroy.Clear();
			if( s_sLoad == null ) return;
			string scene = s_sLoad;
			s_sLoad = null;
			foreach( GameObject go in s_Objects.ToArray() )
			{
				if( !Kept( go ) ) Kill( go );
			}
			s_Invokes.Clear();
			s_bBuilding = true;
			try { s_Scenes[scene](); }
			finally { s_bBuilding = false; }
			foreach( GameObject go in s_Objects.ToArray() ) Wake( go );
		}

		static bool Kept( GameObject go )
		{
			for( Transform t = go.transform; (object)t != null; t = t.m_Parent )
			{
				if( t.m_GameObject.m_bKeep ) return true;
			}
			return false;
		}

		static void Kill( GameObject go )
		{
			if( go.m_bDestroyed ) return;
			go.m_bDestroyed = true;
			foreach( Component c in go.m_Components ) c.m_bDestroyed = true;
			foreach( Transform child in go.transform.m_Children.ToArray() ) Kill( child.gameObject );
			go.transform.parent = null;
			s_Objects.RemoveAll( x => ReferenceEquals( x, go ) );
		}

		// Copies the object with its children and components; references into the original point
		// at the same part of the copy, and lists and arrays are copied.
		internal static Object Clone( Object original, Vector3? position, Quaternion? rotation )
		{
			GameObject root = original as GameObject ?? ( (Component)original ).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>( ReferenceEqualityComparer.Instance );
			List<Component> clones = new List<Component>();
			List<GameObject> copies = new List<GameObject>();
			CopyTree( root, map, clones, copies );
			foreach( Component c in clones )
			{
				for( Type t = c.GetType(); t != typeof( Object ); t = t.BaseType )
				{
					foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					{
						object v = f.GetValue( c );
						object nv = Remap( v, map );
						if( !ReferenceEquals( v, nv ) ) f.SetValue( c, nv );
					}
				}
				c.m_bAwoken = false;
				c.m_bStarted = false;
			}
			GameObject copy = copies[0];
			copy.name = root.name + "(Clone)";
			copy.transform.m_Parent = null;
			if( position.HasValue )
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			foreach( GameObject go in copies ) s_Objects.Add( go );
			foreach( GameObject go in copies ) Wake( go );
			return original is GameObject ? copy : (Object)map[original];
		}

		static void CopyTree( GameObject go, Dictionary<object, object> map, List<Component> clones, List<GameObject> copies )
		{
			GameObject copy = new GameObject( go.name, false );
			copy.m_bActive = go.m_bActive;
			map[go] = copy;
			copies.Add( copy );
			foreach( Component c in go.m_Components )
			{
				Component clone = (Component)c.RawCopy();
				map[c] = clone;
				clones.Add( clone );
				copy.m_Components.Add( clone );
			}
			foreach( Transform child in go.transform.m_Children ) CopyTree( child.gameObject, map, clones, copies );
		}

		static object Remap( object v, Dictionary<object, object> map )
		{
			if( v == null || v is string ) return v;
			if( map.TryGetValue( v, out object copy ) ) return copy;
			if( v is Array a && a.Rank == 1 )
			{
				Array b = (Array)a.Clone();
				for( int i = 0; i < b.Length; i++ ) b.SetValue( Remap( a.GetValue( i ), map ), i );
				return b;
			}
			if( v is IList list && v.GetType().IsGenericType )
			{
				IList n = (IList)Activator.CreateInstance( v.GetType() );
				foreach( object e in list ) n.Add( Remap( e, map ) );
				return n;
			}
			return v;
		}
	}
}
