// Stand-in for Unity's engine API (value types, Mathf, Random, attributes, enums), headless.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public void Normalize() { float m = (float)Math.Sqrt(x * x + y * y + z * z); if (m > 1e-5f) { x /= m; y /= m; z /= m; } else x = y = z = 0; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
	}

	public struct Vector4
	{
		/// <summary>
		/// These components are private here, unlike Unity's public x, y, z and w.
		/// </summary>
		float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// These components are private here, unlike Unity's public x, y, z and w.
		/// </summary>
		float x, y, z, w;
		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity order: rotate about z, then x, then y
		public static Quaternion Euler(float x, float y, float z)
		{
			return Mul(Mul(Axis(0, 1, 0, y), Axis(1, 0, 0, x)), Axis(0, 0, 1, z));
		}

		public Vector3 eulerAngles
		{
			get
			{
				float sx = 2 * (w * x - y * z);
				float ex = Math.Abs(sx) >= 1 ? Math.Sign(sx) * 90f : (float)(Math.Asin(sx) * Mathf.Rad2Deg);
				float ey = (float)(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg);
				float ez = (float)(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg);
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}

		static float Deg(float a) { a %= 360f; if (a < 0) a += 360f; return Math.Abs(a) < 1e-4f || Math.Abs(a - 360f) < 1e-4f ? 0 : a; }

		static Quaternion Axis(float ax, float ay, float az, float deg)
		{
			double h = deg * Mathf.Deg2Rad / 2; float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal Quaternion Inverse() { return new Quaternion(-x, -y, -z, w); }

		internal Vector3 Rotate(Vector3 v)
		{
			Quaternion r = Mul(Mul(this, new Quaternion(v.x, v.y, v.z, 0)), Inverse());
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		internal static readonly Color white = new Color(1, 1, 1, 1);

		public static bool TryParseHexString(string s, out Color c)
		{
			c = new Color(0, 0, 0, 1);
			uint v;
			if (s == null || (s.Length != 6 && s.Length != 8) || !uint.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out v)) return false;
			if (s.Length == 6) v = (v << 8) | 0xFF;
			c = new Color((v >> 24) / 255f, ((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f);
			return true;
		}
	}

	public struct Bounds
	{
		public Vector3 size;
		internal Bounds(Vector3 size) { this.size = size; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 57.29578f;
		internal const float Deg2Rad = 0.01745329f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		internal static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public static class Random
	{
		static System.Random rnd = new System.Random();
		// the host's tests seed it so that a run repeats
		public static void InitState(int seed) { rnd = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
		/// <summary>
		/// The result stays below max, as NextDouble is below 1, while Unity's float Range can also
		/// return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
	}

	public enum SystemLanguage { English, Russian, German, French, Spanish }
	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
