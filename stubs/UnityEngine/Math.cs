// Stand-in for Unity's value types and maths: Vector2, Vector3, Quaternion (only identity: the game rotates nothing
// through it), Color, Rect (Contains), Mathf and Random (seeded with a fixed value, so that runs repeat). No matrices,
// no rotation maths, no string forms.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			z = 0f;
		}

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color black
		{
			get { return new Color(0f, 0f, 0f, 1f); }
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin
		{
			get { return x; }
		}

		public float yMin
		{
			get { return y; }
		}

		public float xMax
		{
			get { return x + width; }
		}

		public float yMax
		{
			get { return y + height; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return Contains(new Vector2(point.x, point.y));
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Clamp01(float value)
		{
			return value < 0f ? 0f : value > 1f ? 1f : value;
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f, MidpointRounding.ToEven);
		}

		// Equal but for float rounding: a millionth apart at most (relative above 1).
		public static bool Approximately(float a, float b)
		{
			// Unity's Approximately is relative at every size, so values below 1 compare more
			// loosely here: 0.0000001 and 0 are equal in this stub but not in Unity.
			return Math.Abs(a - b) <= 1e-6f * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b)));
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random(1);

		// max exclusive
		public static int Range(int min, int max)
		{
			return min >= max ? min : generator.Next(min, max);
		}

		// max inclusive
		public static float Range(float min, float max)
		{
			// NextDouble stays below 1, so max comes back only through float rounding, whereas
			// Unity's float Range can return max itself.
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
