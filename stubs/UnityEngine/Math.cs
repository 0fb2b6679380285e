// The engine's stand-in: Unity is the host and is not rebuilt here. Its maths, in its left-handed
// axes (x right, y up, z forward) and degrees.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public override string ToString() { return string.Format("({0:0.###}, {1:0.###})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized {
			get {
				float m = (float)Math.Sqrt(sqrMagnitude);
				return m > 1e-5f ? this / m : zero;
			}
		}
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Equal when less than 1e-5 apart.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		/// <summary>
		/// Prints up to three decimals with trailing zeros dropped, as (1.5, 0, 2); Unity's own
		/// Vector3 prints a fixed count of decimals.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			double half = angle * Math.PI / 360;
			var v = axis.normalized * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		// Turns z degrees about z, then x about x, then y about y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		// Forward along forward, up as near upwards as that allows.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 c = forward.normalized, a = Vector3.Cross(upwards, c).normalized, b = Vector3.Cross(c, a);
			Func<float, float, float> part = (d, sign) => MathF.CopySign((float)Math.Sqrt(Math.Max(0, d)) / 2, sign);
			return new Quaternion(part(1 + a.x - b.y - c.z, b.z - c.y), part(1 - a.x + b.y - c.z, c.x - a.z),
				part(1 - a.x - b.y + c.z, a.y - b.x), part(1 + a.x + b.y + c.z, 1));
		}

		public Vector3 eulerAngles {
			get {
				Func<double, float> deg = r => (float)((r * 180 / Math.PI + 360) % 360);
				return new Vector3(deg(Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
					deg(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
					deg(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color yellow { get { return new Color(1, .92f, .016f, 1); } }
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		/// <summary>
		/// Prints RGBA(1, 1, 1, 1) for white, dropping trailing zeros, where Unity prints three
		/// fixed decimals for each channel.
		/// </summary>
		public override string ToString() { return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public override string ToString() { return string.Format("(x:{0:0.#}, y:{1:0.#}, width:{2:0.#}, height:{3:0.#})", x, y, width, height); }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }

		// Takes the short way round 360.
		public static float LerpAngle(float a, float b, float t) {
			float delta = ((b - a) % 360 + 360) % 360;
			return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
		}

		public static float SmoothStep(float from, float to, float t) {
			t = Clamp(t, 0, 1);
			return Lerp(from, to, t * t * (3 - 2 * t));
		}
	}

	public static class Random {
		static System.Random numbers = new System.Random();
		public static int Range(int min, int max) { return numbers.Next(min, max); }
	}
}
