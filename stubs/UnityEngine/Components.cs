// Stand-in for the engine's built-in components (UnityEngine): a straight-line NavMeshAgent, an
// Animator that stores its parameters, and plain renderers, materials, lights, cameras and audio.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Straight-line agent: each frame an enabled, unstopped agent moves its transform toward the
	// destination at its speed, over the ground plane.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updatePosition = true, updateRotation = true;
		Vector3 target;
		bool hasPath, stopped;

		public Vector3 destination
		{
			get => hasPath ? target : transform.position;
			set { target = value; hasPath = true; }
		}
		/// <summary>
		/// Always reports success, while Unity's SetDestination returns false when the destination
		/// cannot be requested.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public void Stop() => stopped = true;
		public void Resume() => stopped = false;

		Vector3 Offset { get { Vector3 d = target - transform.position; d.y = 0; return d; } }
		public float remainingDistance => hasPath ? Offset.magnitude : 0f;
		public Vector3 desiredVelocity =>
			hasPath && !stopped && remainingDistance > stoppingDistance ? Offset.normalized * speed : Vector3.zero;

		internal void Step(float dt)
		{
			Vector3 v = desiredVelocity;
			if (v == Vector3.zero) return;
			float step = Mathf.Min(speed * dt, remainingDistance);
			if (updateRotation) transform.rotation = Quaternion.LookRotation(v);
			if (updatePosition) transform.position += v.normalized * step;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public void SetFloat(string name, float value) => floats[name] = value;
		// Eases the parameter toward value over dampTime.
		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			float current = GetFloat(name);
			floats[name] = dampTime <= 0 ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
		}
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
		/// <summary>
		/// A trigger is stored as a bool that stays true, while Unity clears a trigger once a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name) => bools[name] = true;
		public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;
		public float GetLayerWeight(int layer) => layerWeights.TryGetValue(layer, out var v) ? v : 0f;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Camera : Behaviour
	{
		// The enabled camera tagged MainCamera.
		public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Pause, while Unity's turns false once a non-looping clip
		/// ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}
}
