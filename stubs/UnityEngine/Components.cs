// Stand-in for the Unity engine's physics, animation, audio, particle and rendering components and WWW.
// Nothing is simulated, drawn or played: each keeps its values; the Animator also steps through the states the host gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Unity applies MovePosition during the next physics step, moving the body toward the
		/// position; this stub sets the transform's position at once.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	// What the host hands to OnCollisionEnter: the other object and the contacts between the two colliders.
	public class Collision
	{
		public ContactPoint[] contacts;
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	// A state the Animator enters when a trigger is set while an int parameter has a value (param empty: any value),
	// and leaves for the default state after length seconds of animator time.
	[Serializable]
	public class AnimatorStateEntry
	{
		public string trigger;
		public string param;
		public int value;
		public string stateName;
		public float length;
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public List<AnimatorStateEntry> states = new List<AnimatorStateEntry>();
		public List<string> intNames = new List<string>();
		public List<int> intValues = new List<int>();
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] string currentState = "";
		[NonSerialized] float stateTime, stateLength;

		public string currentStateName { get { return currentState; } }

		object Get(string name)
		{
			object v;
			if (parameters.TryGetValue(name, out v)) return v;
			int i = intNames.IndexOf(name);
			return i >= 0 ? (object)intValues[i] : null;
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return (int)h;
			}
		}

		public bool GetBool(string name) { return Get(name) as bool? ?? false; }
		public int GetInteger(string name) { return Get(name) as int? ?? 0; }
		public float GetFloat(string name) { return Get(name) as float? ?? 0f; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void ResetTrigger(string name) { parameters.Remove("trigger:" + name); }

		public void SetTrigger(string name)
		{
			var entry = states.FirstOrDefault(s => s.trigger == name && (string.IsNullOrEmpty(s.param) || GetInteger(s.param) == s.value));
			// Unity keeps a set trigger pending until a transition consumes it. Here a trigger
			// that matches no entry only leaves a flag that nothing later turns into a state
			// change. A matching trigger enters its state at once rather than at the animator's
			// next update.
			if (entry == null) { parameters["trigger:" + name] = true; return; }
			Enter(entry.stateName, entry.length);
		}

		void Enter(string state, float length) { currentState = state; stateTime = 0f; stateLength = length; }

		public void Play(string state)
		{
			var entry = states.FirstOrDefault(s => s.stateName == state);
			Enter(state, entry != null ? entry.length : 0f);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			// The layer argument is ignored, while Unity answers for the given layer.
			return new AnimatorStateInfo { nameHash = StringToHash(currentState) };
		}

		internal void Advance(float deltaTime)
		{
			if (!enabled || stateLength <= 0f) return;
			stateTime += deltaTime * speed;
			if (stateTime >= stateLength) Enter("", 0f);
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		[NonSerialized] Dictionary<string, AnimationState> animationStates = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!animationStates.TryGetValue(name, out state))
				{
					var found = clips.Concat(new[] { clip }).FirstOrDefault(c => c != null && c.name == name);
					if (found == null) return null;
					animationStates[name] = state = new AnimationState { clip = found };
				}
				return state;
			}
		}

		/// <summary>
		/// Unity clears isPlaying when a non-looping clip ends. No time passes for Animation here,
		/// so it stays true until Play is called with no clip.
		/// </summary>
		public bool Play() { isPlaying = clip != null; return isPlaying; }
		public void Rewind() { foreach (var s in animationStates.Values) s.time = 0f; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool ignoreListenerVolume;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// As with Animation, isPlaying stays true until Pause or Stop, whereas Unity clears it
		/// when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Camera : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public static class RenderSettings
	{
		public static Color fogColor = Color.grey;
		public static float fogEndDistance = 300f;
	}

	public static class Gizmos
	{
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	// A real HTTP GET with the default proxy settings; coroutines that yield it resume once it is done.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			request = client.GetStringAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.Status == TaskStatus.RanToCompletion ? request.Result : ""; } }
		public string error { get { return request.IsFaulted ? request.Exception.GetBaseException().Message : null; } }

		internal void WaitUntilDone() { try { request.Wait(); } catch (AggregateException) { } }
	}
}
