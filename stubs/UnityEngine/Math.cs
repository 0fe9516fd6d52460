// Stand-in for Unity's math types (Vector3, Vector2, Quaternion, Mathf, Rect, Color, Ray, Random):
// the called members only, with Unity's conventions (left-handed, y up, angles in degrees).
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 down { get { return new Vector3( 0, -1, 0 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
		public static Vector3 left { get { return new Vector3( -1, 0, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
		public static Vector3 back { get { return new Vector3( 0, 0, -1 ); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z here, unlike Unity, which throws for an index
		/// outside 0 to 2.
		/// </summary>
		internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		// Equal when closer than 1e-5, as in Unity.
		public static bool operator ==( Vector3 a, Vector3 b ) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
		public override bool Equals( object o ) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format( System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}

	public struct Vector2
	{
		public float x;
		public float y;
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			float h = angle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin( h );
			return new Quaternion( axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos( h ) );
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler( float x, float y, float z )
		{
			return AngleAxis( y, Vector3.up ) * AngleAxis( x, Vector3.right ) * AngleAxis( z, Vector3.forward );
		}

		internal static Quaternion Inverse( Quaternion q ) { return new Quaternion( -q.x, -q.y, -q.z, q.w ); }

		public Vector3 eulerAngles
		{
			get
			{
				float fSinX = Mathf.Clamp( -2f * ( y * z - w * x ), -1f, 1f );
				float fX = (float)Math.Asin( fSinX );
				float fY = (float)Math.Atan2( 2f * ( x * z + w * y ), 1f - 2f * ( x * x + y * y ) );
				float fZ = (float)Math.Atan2( 2f * ( x * y + w * z ), 1f - 2f * ( x * x + z * z ) );
				return new Vector3( Degrees( fX ), Degrees( fY ), Degrees( fZ ) );
			}
		}

		static float Degrees( float fRad )
		{
			float f = fRad * Mathf.Rad2Deg;
			return f < 0 ? f + 360f : f;
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = Cross( u, v ) * 2f;
			return v + t * q.w + Cross( u, t );
		}

		static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)( Math.PI / 180.0 );
		public const float Rad2Deg = (float)( 180.0 / Math.PI );
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Tan( float f ) { return (float)Math.Tan( f ); }
		public static float Round( float f ) { return (float)Math.Round( f ); }
		public static int RoundToInt( float f ) { return (int)Math.Round( f ); }
		public static float Clamp( float value, float min, float max ) { return value < min ? min : value > max ? max : value; }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float left, float top, float width, float height ) { x = left; y = top; this.width = width; this.height = height; }

		public static bool operator ==( Rect a, Rect b ) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=( Rect a, Rect b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Rect r && this == r; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray( Vector3 origin, Vector3 direction ) { this.origin = origin; this.direction = direction.normalized; }
	}

	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		// The int form leaves max out; the float form can return max.
		public static int Range( int min, int max ) { return max <= min ? min : s_Rng.Next( min, max ); }
		public static float Range( float min, float max ) { return min + ( max - min ) * s_Rng.Next( 0, int.MaxValue ) / ( int.MaxValue - 1f ); }
	}
}
