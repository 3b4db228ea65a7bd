// Stand-in for the Unity engine (UnityEngine), part 2 of 5: the value types and the static services
// (time, screen, random numbers, the log) that the scripts read.
using System;

namespace UnityEngine {

	/// <summary>
	/// Holds Unity's value types, and derives time from Engine.now and the fixed frame length
	/// rather than from a clock.
	/// </summary>
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public static implicit operator Vector3(Vector2 v){
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v){
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y){
			this.x = x;
			this.y = y;
			z = 0;
		}

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b){
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		internal static Vector3 lerp(Vector3 a, Vector3 b, float t){
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		internal static Vector3 multiply(Vector3 a, Vector3 b){
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		// A zero scale has no inverse: the part stays at zero.
		internal static Vector3 divide(Vector3 a, Vector3 b){
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		internal bool contains(Vector2 p){
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}

		internal Rect intersect(Rect r){
			float left = Math.Max(x, r.x), top = Math.Max(y, r.y);
			float right = Math.Min(x + width, r.x + r.width), bottom = Math.Min(y + height, r.y + r.height);
			return new Rect(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
		}

		internal static Rect lerp(Rect a, Rect b, float t){
			return new Rect(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.width + (b.width - a.width) * t, a.height + (b.height - a.height) * t);
		}

		/// <summary>
		/// Unity prints a rect as labelled fields in parentheses; this prints a rounded "x,y
		/// widthxheight" instead.
		/// </summary>
		public override string ToString(){
			return Math.Round(x) + "," + Math.Round(y) + " " + Math.Round(width) + "x" + Math.Round(height);
		}
	}

	public struct Quaternion {
		public static Quaternion identity {
			get { return new Quaternion(); }
		}
	}

	// The GUI only ever moves and scales, so a matrix is a translation and a scale.
	public struct Matrix4x4 {
		internal Vector3 translation;
		internal Vector3 scale;

		/// <summary>
		/// The rotation is dropped, unlike Unity's TRS, which applies it.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale){
			Matrix4x4 m = new Matrix4x4();
			m.translation = position;
			m.scale = scale;
			return m;
		}

		internal static Matrix4x4 identity {
			get { return TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1)); }
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction){
			this.origin = origin;
			this.direction = direction;
		}
	}

	public static class Mathf {
		public static float Sqrt(float f){
			return (float)Math.Sqrt(f);
		}
	}

	// One generator for the whole game, which the host may seed.
	public static class Random {
		internal static System.Random generator = new System.Random();

		public static int Range(int min, int max){
			return max <= min ? min : generator.Next(min, max);
		}

		/// <summary>
		/// The result never reaches max, unlike Unity's float Range, which includes it.
		/// </summary>
		public static float Range(float min, float max){
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public static class Time {
		public static float time {
			get { return (float)Engine.now; }
		}

		/// <summary>
		/// Always 0.02 here, whereas Unity measures each frame.
		/// </summary>
		public static float deltaTime {
			get { return Engine.frameTime; }
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 160;
		public static bool fullScreen;
	}

	public static class Debug {
		public static void Log(object message){
			Engine.output.WriteLine(message);
		}
	}
}
