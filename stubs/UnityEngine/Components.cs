// A plain stand-in for the Unity engine, not Unity itself: the built-in components that the
// scripts use, with no navigation mesh, sound or drawing behind them.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Moves its object in a straight line to the destination and stops there.</summary>
	public class NavMeshAgent : Component
	{
		public Vector3 destination;
		public float speed = 3.5f;

		void Update ()
		{
			float left = Vector3.Distance (destination, transform.position), step = speed * Time.deltaTime;
			transform.position = left <= step ? destination : transform.position + (destination - transform.position) * (step / left);
		}
	}

	/// <summary>Plays for duration seconds once told to, or on waking unless playOnAwake is off.</summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public float duration = 1f;
		public bool enableEmission = true;
		float playing;

		void OnEnable ()
		{
			if (playOnAwake) {
				Play (false);
			}
		}

		void Update ()
		{
			playing -= Time.deltaTime;
		}

		public void Play ()
		{
			Play (true);
		}

		public void Play (bool withChildren)
		{
			foreach (ParticleSystem ps in Systems (withChildren)) {
				ps.playing = ps.duration;
			}
		}

		public bool IsAlive (bool withChildren)
		{
			return Systems (withChildren).Any (ps => ps.playing > 0f);
		}

		ParticleSystem[] Systems (bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem> () : new[] { this };
		}
	}

	/// <summary>Plays no sound.</summary>
	public class AudioSource : Component
	{
		public void Play ()
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		float fill;

		/// <summary>Kept within 0 and 1.</summary>
		public float fillAmount {
			get { return fill; }
			set { fill = Math.Clamp (value, 0f, 1f); }
		}
	}
}
