// A plain stand-in for the Unity engine, not Unity itself: the host's side. The host registers
// the scenes and prefabs as builders, starts a scene and runs the frames with their touches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The scenes in build order, each a name and a builder.</summary>
		public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)> ();
		/// <summary>The prefabs that Resources.Load finds, by path, each a builder.</summary>
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<GameObject> destroyed = new List<GameObject> ();
		internal static int levelToLoad = -1;
		static int building, frameCount;

		/// <summary>Every object of the scene, children included.</summary>
		public static IReadOnlyList<GameObject> Objects => objects;

		/// <summary>Starts the game afresh, with nothing saved, at the scene of that name.</summary>
		public static void Start (string scene)
		{
			Time.timeScale = 1f;
			Time.time = 0f;
			PlayerPrefs.values.Clear ();
			Load (Scenes.FindIndex (s => s.name == scene));
		}

		/// <summary>Runs one frame of that many seconds, with these touches on the screen.</summary>
		public static void Frame (float seconds, params Touch[] touches)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.touches = touches;
			List<Component> all = objects.SelectMany (o => o.components).ToList ();
			foreach (Component c in all) {
				if (c.gameObject.activeInHierarchy && c.enabled && !c.started) {
					c.started = true;
					Call (c, "Start");
				}
			}
			foreach (Component c in all) {
				if (c.gameObject.activeInHierarchy && c.enabled) {
					Call (c, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToList ()) {
				if (c.frame < frameCount && c.resumeAt <= Time.time && coroutines.Remove (c)) {
					Step (c);
				}
			}
			foreach (GameObject d in destroyed) {
				objects.RemoveAll (o => IsUnder (o.transform, d.transform));
				coroutines.RemoveAll (c => IsUnder (c.owner.transform, d.transform));
				d.transform.parent = null;
			}
			destroyed.Clear ();
			if (levelToLoad >= 0) {
				Load (levelToLoad);
			}
		}

		static bool IsUnder (Transform t, Transform root)
		{
			return t == root || (t.parent != null && IsUnder (t.parent, root));
		}

		static void Load (int index)
		{
			objects.Clear ();
			coroutines.Clear ();
			destroyed.Clear ();
			levelToLoad = -1;
			Application.loadedLevel = index;
			Time.timeSinceLevelLoad = 0f;
			Build (Scenes[index].build);
		}

		/// <summary>Builds objects without waking them, then wakes those that are active.</summary>
		internal static void Build (Action build)
		{
			int first = objects.Count;
			building++;
			try {
				build ();
			} finally {
				building--;
			}
			foreach (GameObject o in objects.Skip (first).ToList ()) {
				foreach (Component c in o.components.ToList ()) {
					if (o.activeInHierarchy) {
						Wake (c);
					}
				}
			}
		}

		internal static void Wake (GameObject o)
		{
			foreach (Component c in o.components.ToList ()) {
				Wake (c);
			}
			foreach (Transform child in o.transform) {
				if (child.gameObject.activeSelf) {
					Wake (child.gameObject);
				}
			}
		}

		internal static void Wake (Component c)
		{
			if (building > 0) {
				return;
			}
			if (!c.awake) {
				c.awake = true;
				Call (c, "Awake");
			}
			if (c.enabled) {
				Call (c, "OnEnable");
			}
		}

		internal static Coroutine Step (Coroutine c)
		{
			if (c.routine.MoveNext ()) {
				c.frame = frameCount;
				c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
				coroutines.Add (c);
			}
			return c;
		}

		internal static object Call (Component c, string method)
		{
			MethodInfo m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			return m == null ? null : m.Invoke (c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
