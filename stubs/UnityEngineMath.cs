// Stand-in for the Unity engine's math, as Unity defines it.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		/// <summary>
		/// A zero vector gives NaN components here, since 1/0 is infinite; Unity returns
		/// Vector2.zero when the length is near zero.
		/// </summary>
		public Vector2 normalized { get { return this * (1 / Mathf.Sqrt(sqrMagnitude)); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static float Distance(Vector2 a, Vector2 b) { return Mathf.Sqrt((a - b).sqrMagnitude); }

		// A critically damped spring that reaches the target in about smoothTime.
		public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime)
		{
			// Unlike Unity's SmoothDamp, this has no maxSpeed limit and no guard against
			// overshooting the target, and it uses the exact exponential where Unity uses a
			// polynomial approximation.
			float omega = 2 / Math.Max(0.0001f, smoothTime);
			float decay = (float)Math.Exp(-omega * Time.deltaTime);
			Vector2 change = current - target;
			Vector2 temp = (currentVelocity + change * omega) * Time.deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * decay;
			return target + (change + temp) * decay;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { return sqrMagnitude > 1e-10f ? this * (1 / Mathf.Sqrt(sqrMagnitude)) : new Vector3(); } }
		public void Normalize() { this = normalized; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance(Vector3 a, Vector3 b) { return Mathf.Sqrt((a - b).sqrMagnitude); }

		/// <summary>
		/// With a zero vector, normalized gives (0, 0, 0), the dot product is 0 and this returns
		/// 90; Unity returns 0 when either vector has near-zero length.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			return (float)Math.Acos(Mathf.Clamp(a.x * b.x + a.y * b.y + a.z * b.z, -1, 1)) * Mathf.Rad2Deg;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		private N.Quaternion q;
		private Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		// Degrees, applied about Z, then X, then Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}

		public Vector3 eulerAngles
		{
			get
			{
				return new Vector3(Degrees(Math.Asin(Mathf.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
					Degrees(Math.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
					Degrees(Math.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));
			}
		}

		static float Degrees(double radians) { return (float)(radians * Mathf.Rad2Deg + 360) % 360; }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t))); }
		public static Quaternion Inverse(Quaternion rotation) { return new Quaternion(N.Quaternion.Inverse(rotation.q)); }

		public static float Angle(Quaternion a, Quaternion b)
		{
			return (float)Math.Acos(Math.Min(Math.Abs(N.Quaternion.Dot(a.q, b.q)), 1)) * 2 * Mathf.Rad2Deg;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			N.Vector3 v = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), rotation.q);
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1)); }

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1 || v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}
}
