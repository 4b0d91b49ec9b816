// A plain stand-in for the Unity engine, not Unity itself: objects, components and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		// Set on the prefab that Resources.Load hands out.
		internal Func<GameObject> build;

		/// <summary>Builds a new, active copy of a prefab in the scene, awake when it returns.</summary>
		public static Object Instantiate (Object original)
		{
			GameObject copy = null;
			Engine.Build (() => copy = original.build ());
			return copy;
		}

		/// <summary>Takes the object and its children out of the scene at the end of the frame.</summary>
		public static void Destroy (Object obj)
		{
			Engine.destroyed.Add ((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) {
				Engine.Wake (this);
			} else if (was && !value) {
				Engine.coroutines.RemoveAll (c => !c.owner.gameObject.activeInHierarchy);
			}
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			if (activeInHierarchy) {
				Engine.Wake (c);
			}
			return c;
		}

		/// <summary>Finds an active object of the scene by name.</summary>
		public static GameObject Find (string name)
		{
			return Engine.objects.Find (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public bool enabled = true;
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		/// <summary>The components of this object and all below it.</summary>
		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return transform.Cast<Transform> ().SelectMany (child => child.GetComponentsInChildren<T> ()).Prepend (GetComponent<T> ()).Where (c => c != null).ToArray ();
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>Runs the routine at once up to its first yield, and on from there each time it is due.</summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.Step (new Coroutine { owner = this, routine = routine });
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine ((IEnumerator)Engine.Call (this, methodName));
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;
	}

	/// <summary>Resumes a coroutine once that many seconds of scaled time have passed.</summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent (Type requiredComponent)
		{
		}
	}

	public enum Space { World, Self }

	/// <summary>Position follows the parent's movement; a child does not turn with its parent.</summary>
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		Vector3 localPosition;
		N.Quaternion rotation = N.Quaternion.Identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 kept = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = kept;
			}
		}

		public int childCount => children.Count;

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>Turns about Z, then X, then Y, in degrees.</summary>
		public Vector3 eulerAngles {
			get {
				N.Vector3 forward = N.Vector3.Transform (N.Vector3.UnitZ, rotation);
				float x = (float)Math.Asin (Math.Clamp (-forward.Y, -1f, 1f));
				float y = (float)Math.Atan2 (forward.X, forward.Z);
				float z = (float)Math.Atan2 (N.Vector3.Transform (N.Vector3.UnitX, rotation).Y, N.Vector3.Transform (N.Vector3.UnitY, rotation).Y);
				return new Vector3 (Degrees (x), Degrees (y), Degrees (z));
			}
			set { rotation = Euler (value); }
		}

		static float Degrees (float radians)
		{
			float degrees = radians * 180f / MathF.PI;
			return degrees < 0 ? degrees + 360f : degrees;
		}

		static N.Quaternion Turn (N.Vector3 axis, float degrees)
		{
			return N.Quaternion.CreateFromAxisAngle (N.Vector3.Normalize (axis), degrees * MathF.PI / 180f);
		}

		static N.Quaternion Euler (Vector3 e)
		{
			return Turn (N.Vector3.UnitY, e.y) * Turn (N.Vector3.UnitX, e.x) * Turn (N.Vector3.UnitZ, e.z);
		}

		public void Rotate (Vector3 eulers)
		{
			Rotate (eulers, Space.Self);
		}

		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			rotation = relativeTo == Space.Self ? rotation * Euler (eulers) : Euler (eulers) * rotation;
		}

		/// <summary>Turns about the axis through the point, moving the position with it.</summary>
		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			N.Quaternion turn = Turn (new N.Vector3 (axis.x, axis.y, axis.z), angle);
			Vector3 offset = position - point;
			N.Vector3 moved = N.Vector3.Transform (new N.Vector3 (offset.x, offset.y, offset.z), turn);
			position = point + new Vector3 (moved.X, moved.Y, moved.Z);
			rotation = turn * rotation;
		}

		public void LookAt (Transform target)
		{
			LookAt (target.position);
		}

		/// <summary>Points the forward axis at the target, keeping the world's up.</summary>
		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			double yaw = Math.Atan2 (d.x, d.z), pitch = -Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z));
			rotation = Euler (new Vector3 ((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0));
		}
	}
}
