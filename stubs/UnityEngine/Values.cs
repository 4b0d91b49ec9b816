// A plain stand-in for the Unity engine, not Unity itself: vectors, time, input, randomness,
// saved values, logging, resources and level loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>Scales to length one; a zero vector stays zero.</summary>
		public void Normalize ()
		{
			float length = MathF.Sqrt (x * x + y * y);
			if (length > 1e-5f) {
				x /= length;
				y /= length;
			} else {
				x = y = 0f;
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0f)
		{
		}

		public static Vector3 up => new Vector3 (0f, 1f, 0f);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return MathF.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>From min up to, but not including, max.</summary>
		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}

		/// <summary>From min to max, both included.</summary>
		public static float Range (float min, float max)
		{
			return min + (max - min) * (float)(random.Next (0x1000001) / (double)0x1000000);
		}
	}

	/// <summary>Scaled time: each frame's length times timeScale, which loading a level keeps.</summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The touches that the host gave the current frame.</summary>
	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount => touches.Length;

		public static Touch GetTouch (int index)
		{
			return touches[index];
		}
	}

	/// <summary>Saved values, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		public static bool HasKey (string key)
		{
			return values.ContainsKey (key);
		}

		public static int GetInt (string key, int defaultValue)
		{
			return values.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values[key] = value;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Resources
	{
		/// <summary>The prefab registered under that path, or null.</summary>
		public static Object Load (string path, Type systemTypeInstance)
		{
			return Engine.Prefabs.TryGetValue (path, out Func<GameObject> build) ? new Object { name = path, build = build } : null;
		}
	}

	/// <summary>A level asked for is built at the end of the frame.</summary>
	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel (int index)
		{
			Engine.levelToLoad = index;
		}

		public static void LoadLevel (string name)
		{
			LoadLevel (Engine.Scenes.FindIndex (s => s.name == name));
		}
	}
}
