// Stand-in for the engine's physics, animation, audio and particle components (UnityEngine): plain state, with bodies
// moved by their velocity each frame, no collision solver, no sound device and no particles drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float drag;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		internal void Step(float dt)
		{
			transform.position += (Vector3)(velocity * dt);
			transform.localEulerAngles += new Vector3(0f, 0f, angularVelocity * dt);
			velocity *= Mathf.Clamp01(1f - drag * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual float reach { get { return 0f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float reach { get { return radius * Math.Abs(transform.lossyScale.x); } }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics2D
	{
		/// <summary>Enabled colliders of live, active objects on a layer in layerMask that reach into the circle.</summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
		{
			var found = new List<Collider2D>();
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
				if ((layerMask & 1 << c.gameObject.layer) != 0 && Vector2.Distance(point, c.transform.position) <= radius + c.reach)
					found.Add(c);
			return found.ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
		{
			Collider2D[] found = OverlapCircleAll(point, 0f, layerMask);
			return found.Length > 0 ? found[0] : null;
		}
	}

	public struct AnimatorStateInfo { }

	public abstract class StateMachineBehaviour
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		internal StateMachineBehaviour Copy() { return (StateMachineBehaviour)MemberwiseClone(); }
	}

	/// <summary>Holds named states with their behaviours; Play enters a state at once.</summary>
	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, List<StateMachineBehaviour>> states = new Dictionary<string, List<StateMachineBehaviour>>();

		/// <summary>The host's part: what the animator controller gives the state.</summary>
		public void AddState(string stateName, params StateMachineBehaviour[] behaviours)
		{
			states[stateName] = new List<StateMachineBehaviour>(behaviours);
		}

		public void Play(string stateName)
		{
			if (states.TryGetValue(stateName, out List<StateMachineBehaviour> behaviours))
				foreach (var b in behaviours.ToArray())
					b.OnStateEnter(this, new AnimatorStateInfo(), 0);
		}

		internal override void EngineCloned(Component original)
		{
			foreach (var state in ((Animator)original).states)
				states[state.Key] = state.Value.ConvertAll(b => b.Copy());
		}
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	/// <summary>Records what it was asked to play, in order, in played.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		public void Play()
		{
			isPlaying = true;
			played.Add(clip);
		}

		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public float arcSpeedMultiplier = 1f;
		public float time;
		public bool isPlaying;
		public int particleCount;

		/// <summary>Its setters write through to the particle system, as in the engine.</summary>
		public struct MainModule
		{
			internal ParticleSystem system;
			public bool loop { get { return system.loop; } set { system.loop = value; } }
			public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
		}

		public struct ShapeModule
		{
			internal ParticleSystem system;
			public float arcSpeedMultiplier { get { return system.arcSpeedMultiplier; } set { system.arcSpeedMultiplier = value; } }
		}

		public MainModule main { get { return new MainModule { system = this }; } }
		public ShapeModule shape { get { return new ShapeModule { system = this }; } }

		public void Play(bool withChildren = true) { SetPlaying(true, withChildren); }
		public void Stop(bool withChildren = true) { SetPlaying(false, withChildren); }

		/// <summary>Counts the particles given off.</summary>
		public void Emit(int count) { particleCount += count; }

		void SetPlaying(bool value, bool withChildren)
		{
			foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
				ps.isPlaying = value;
		}

		internal override void EngineAwake()
		{
			if (playOnAwake)
				Play(false);
		}
	}
}
