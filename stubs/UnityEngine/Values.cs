// A stand-in for the Unity engine, not Unity: values, input, time, randomness, PlayerPrefs and levels,
// with only the members that the game's scripts and its start call.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float distance = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
		}

		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Quaternion {
		public float x, y, z, w;

		public static Quaternion identity => new Quaternion { w = 1 };

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			float half = angle / Mathf.Rad2Deg / 2, s = (float)Math.Sin(half);
			return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = (float)Math.Cos(half) };
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Atan2(float y, float x) {
			return (float)Math.Atan2(y, x);
		}
	}

	/// <summary>Every frame is 0.02 s.</summary>
	public static class Time {
		/// <summary>
		/// This is a fixed value here, unlike Unity, where deltaTime is a property giving the
		/// measured length of the last frame.
		/// </summary>
		public const float deltaTime = 0.02f;
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>The upper bound is left out.</summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		/// <summary>
		/// This never returns max, because NextDouble stays below 1; Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Only two keys are defined, whereas Unity's KeyCode names every key and button.
	/// </summary>
	public enum KeyCode { None, Escape }

	/// <summary>The host sets what went down before a frame; the frame clears it.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static KeyCode key;

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}

		public static bool GetKeyDown(KeyCode key) {
			return key != KeyCode.None && key == Input.key;
		}
	}

	/// <summary>Kept in memory; the host loads and saves them.</summary>
	public static class PlayerPrefs {
		public static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) {
			return ints.GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}
	}

	/// <summary>A level asked for is loaded before the next frame.</summary>
	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name) {
			Engine.pending = Engine.scenes.FindIndex(s => s.Key == name);
		}

		public static void LoadLevel(int index) {
			Engine.pending = index;
		}

		public static void Quit() {
			Engine.quit = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		/// <summary>
		/// The header text is dropped here; Unity keeps it on the attribute and shows it in the
		/// inspector.
		/// </summary>
		public HeaderAttribute(string header) {
		}
	}

	public class HideInInspector : Attribute {
	}
}
