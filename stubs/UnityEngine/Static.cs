// Stand-in for Unity's static services (Input, Time, Application, Screen, QualitySettings,
// PlayerPrefs, Debug, Gizmos), its enums and attributes: called members only. The host feeds the
// input and names the PlayerPrefs file through Engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }
	public enum SendMessageOptions { DontRequireReceiver = 1 }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class Input
	{
		internal static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static HashSet<string> s_Held = new HashSet<string>();
		static HashSet<string> s_Down = new HashSet<string>();
		static HashSet<string> s_Up = new HashSet<string>();
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static Vector3 mousePosition;

		public static bool GetKeyDown( KeyCode key ) { return s_KeysDown.Contains( key ); }
		public static bool GetButton( string buttonName ) { return s_Held.Contains( buttonName ); }
		public static bool GetButtonDown( string buttonName ) { return s_Down.Contains( buttonName ); }
		public static bool GetButtonUp( string buttonName ) { return s_Up.Contains( buttonName ); }
		public static float GetAxis( string axisName ) { return s_Axes.TryGetValue( axisName, out float f ) ? f : 0; }

		internal static void SetButton( string buttonName, bool bDown )
		{
			if( bDown ) { s_Held.Add( buttonName ); s_Down.Add( buttonName ); }
			else { s_Held.Remove( buttonName ); s_Up.Add( buttonName ); }
		}

		// The mouse axes are this frame's movement in pixels, times Unity's default sensitivity 0.1.
		internal static void MoveMouse( Vector3 position )
		{
			s_Axes["Mouse X"] = ( position.x - mousePosition.x ) * 0.1f;
			s_Axes["Mouse Y"] = ( position.y - mousePosition.y ) * 0.1f;
			mousePosition = position;
		}

		// A press, a release and a mouse movement last one frame.
		internal static void EndFrame() { s_KeysDown.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear(); }

		internal static void Clear() { EndFrame(); s_Held.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void LoadLevel( string name ) { Engine.LoadLevel( name ); }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
		public static Resolution[] resolutions =
		{
			new Resolution { width = 800, height = 600 },
			new Resolution { width = 1024, height = 768 },
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1920, height = 1080 },
		};

		/// <summary>
		/// The new size shows at once in width and height, unlike Unity, where the switch takes
		/// effect only after the current frame ends.
		/// </summary>
		public static void SetResolution( int width, int height, bool fullscreen )
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	// Kept in memory and, once the host names a file, written to it at every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Data = new Dictionary<string, object>();
		static string s_sFile;

		public static bool HasKey( string key ) { return s_Data.ContainsKey( key ); }
		public static int GetInt( string key ) { return s_Data.TryGetValue( key, out object v ) && v is int i ? i : 0; }
		public static string GetString( string key ) { return s_Data.TryGetValue( key, out object v ) && v is string s ? s : ""; }
		public static void SetInt( string key, int value ) { s_Data[key] = value; Save(); }
		public static void SetString( string key, string value ) { s_Data[key] = value; Save(); }

		// One line a key: key, a tab, i or s, a tab, the value (strings with \ and newlines escaped).
		internal static void Load( string path )
		{
			s_sFile = path;
			s_Data.Clear();
			if( path == null || !File.Exists( path ) ) return;
			foreach( string line in File.ReadAllLines( path ) )
			{
				string[] p = line.Split( '\t', 3 );
				if( p.Length < 3 ) continue;
				if( p[1] == "i" ) s_Data[p[0]] = int.Parse( p[2] );
				else s_Data[p[0]] = p[2].Replace( "\\n", "\n" ).Replace( "\\\\", "\\" );
			}
		}

		static void Save()
		{
			if( s_sFile == null ) return;
			List<string> lines = new List<string>();
			foreach( KeyValuePair<string, object> kv in s_Data )
			{
				if( kv.Value is int i ) lines.Add( kv.Key + "\ti\t" + i );
				else lines.Add( kv.Key + "\ts\t" + ( (string)kv.Value ).Replace( "\\", "\\\\" ).Replace( "\n", "\\n" ) );
			}
			File.WriteAllLines( s_sFile, lines );
		}
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.Error.WriteLine( message ); }
		public static void DrawRay( Vector3 start, Vector3 dir ) { }
	}

	public static class Gizmos
	{
		public static void DrawIcon( Vector3 center, string name ) { }
	}

	public sealed class WaitForSeconds
	{
		/// <summary>
		/// The length is not stored, so nothing can read it from this object, unlike Unity, where
		/// yielding one suspends a coroutine for that many scaled seconds.
		/// </summary>
		public WaitForSeconds( float seconds ) { }
	}

	[AttributeUsage( AttributeTargets.Field )]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage( AttributeTargets.Method )]
	public sealed class ContextMenu : Attribute { public ContextMenu( string name ) { } }

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu( string menuName ) { } }

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class RequireComponent : Attribute { public RequireComponent( Type requiredComponent ) { } }

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class ExecuteInEditMode : Attribute { }
}
