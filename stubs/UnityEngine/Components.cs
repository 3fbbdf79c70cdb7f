// Stand-in for the game engine's built-in components: camera, renderer, animation, physics bodies, audio and text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first camera of the running level.</summary>
		public static Camera main
		{
			get
			{
				// The tag is ignored here: any camera on an active object counts, unlike Unity,
				// which returns the first enabled camera tagged MainCamera.
				foreach (GameObject go in Engine.Scene)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera && go.activeSelf)
					{
						return camera;
					}
				}
				return null;
			}
		}
	}

	public class Material : Object
	{
		public Color color;
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(string name)
		{
			this.name = name;
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material("Blank") };

		public Material material
		{
			get { return materials[0]; }
			set { materials[0] = value; }
		}

		/// <summary>Each copy gets materials of its own, as the engine's instanced materials are.</summary>
		internal override void Cloned()
		{
			base.Cloned();
			materials = Array.ConvertAll(materials, m => new Material(m));
		}
	}

	public enum PlayMode
	{
		StopAll
	}

	public class AnimationState
	{
		public float normalizedTime;
		internal bool playing;
	}

	/// <summary>Clips are one second long (there is no art); the default clip plays when enabled.</summary>
	public class Animation : Behaviour
	{
		public string clip;
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = states[name] = new AnimationState();
				}
				return state;
			}
		}

		public bool Play(string animation, PlayMode mode)
		{
			foreach (AnimationState state in states.Values)
			{
				state.playing = false;
			}
			AnimationState played = this[animation];
			played.normalizedTime = 0;
			played.playing = true;
			return true;
		}

		private void OnEnable()
		{
			if (clip != null)
			{
				Play(clip, PlayMode.StopAll);
			}
		}

		private void Update()
		{
			foreach (AnimationState state in states.Values)
			{
				if (state.playing)
				{
					state.normalizedTime += Time.deltaTime;
				}
			}
		}

		internal override void Cloned()
		{
			base.Cloned();
			states = new Dictionary<string, AnimationState>();
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Nothing moves this body, unlike Unity's, which falls under gravity by default.
		/// </summary>
		private bool sleeping = true;

		public bool IsSleeping() { return sleeping; }
		public void WakeUp() { sleeping = false; }
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	/// <summary>Prints what a listener would hear.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			if (isPlaying)
			{
				Console.WriteLine("play: " + clip + " (" + name + ")");
			}
		}

		public void Stop()
		{
			if (isPlaying)
			{
				Console.WriteLine("stop: " + clip + " (" + name + ")");
			}
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine("sound: " + clip + " x" + volumeScale);
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public sealed class HideInInspector : Attribute
	{
	}
}
