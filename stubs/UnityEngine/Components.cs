// Stand-in for UnityEngine's built-in components and assets: Sprite and AudioClip (named
// placeholders), AudioSource, Animator (its parameters kept and readable), NavMeshAgent (moves
// toward its destination each frame until stopped), ParticleSystem, Collider and Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		[NonSerialized] bool playing, paused;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; paused = false; Log("Play " + clip); }
		public void Stop() { if (playing) Log("Stop " + clip); playing = paused = false; }
		public void Pause() { if (playing) { Log("Pause " + clip); paused = true; } playing = false; }
		public void UnPause() { if (!paused) return; playing = true; paused = false; Log("UnPause " + clip); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { Log("PlayOneShot " + oneShot); }

		void Log(string what) { if (!mute) Debug.Log("[AudioSource " + name + "] " + what); }
	}

	public struct AnimatorStateInfo { }

	public struct AnimatorTransitionInfo { }

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		[NonSerialized] Vector3 destination;
		[NonSerialized] bool hasPath, stopped;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		// Once stopped, the agent stays stopped until Resume: SetDestination does not move it again.
		public void Stop() { stopped = true; }

		public void Resume() { stopped = false; }

		void Update()
		{
			if (!hasPath || stopped) return;
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

	public class ParticleSystem : Component
	{
		// Nothing is drawn here, so playing leaves nothing to keep.
		public void Play() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour { }
}
