// Stand-in for the Unity engine: renderers, materials, textures, camera, light, particles, animation and sound; nothing is drawn or played, the state is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		private Material ownMaterial;

		public Material material
		{
			get
			{
				if (ownMaterial == null)
				{
					ownMaterial = new Material();
				}
				return ownMaterial;
			}
			set { ownMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			offsets.TryGetValue(propertyName, out offset);
			return offset;
		}
	}

	public class Texture : Object
	{
	}

	// A blank placeholder.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class Light : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		private float fixedAspect;

		// The screen's width over height unless set.
		public float aspect
		{
			get { return fixedAspect > 0f ? fixedAspect : Screen.width / (float)Screen.height; }
			set { fixedAspect = value; }
		}

		// The first active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera camera = go.GetComponent<Camera>();
						if (camera != null && camera.enabled)
						{
							return camera;
						}
					}
				}
				return null;
			}
		}

		// Pixels (origin bottom-left) to a ray along the camera's view.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			Quaternion r = transform.rotation;
			if (orthographic)
			{
				Vector3 origin = transform.position + r * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0f);
				return new Ray(origin, r * new Vector3(0f, 0f, 1f));
			}
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Ray(transform.position, r * new Vector3(nx * tan * aspect, ny * tan, 1f));
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this })
			{
				p.isPlaying = true;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this })
			{
				p.isPlaying = false;
			}
		}
	}

	// One clip's state; length is 1 s unless the host sets it.
	[Serializable]
	public class AnimationState
	{
		internal string clipName;
		internal bool playing;
		public float speed = 1f;
		public float time;
		public float length = 1f;
	}

	public sealed class AnimationClip : Object
	{
	}

	// Clip states by name; a played clip runs until its length has passed at its speed (or back to 0 when the speed is negative).
	public class Animation : Behaviour
	{
		private List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return State(name); }
		}

		// The clip's state, 1 s long unless the host sets its length.
		public void AddClip(AnimationClip clip, string newName)
		{
			State(newName);
		}

		// The state of that name, made on first use.
		private AnimationState State(string name)
		{
			foreach (AnimationState state in states)
			{
				if (state.clipName == name)
				{
					return state;
				}
			}
			AnimationState made = new AnimationState { clipName = name };
			states.Add(made);
			return made;
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.playing); }
		}

		public bool IsPlaying(string name)
		{
			return states.Exists(s => s.playing && s.clipName == name);
		}

		// Stops and rewinds the other clips; the played one goes on from its time.
		public bool Play(string animation)
		{
			AnimationState played = State(animation);
			foreach (AnimationState state in states)
			{
				if (state != played && state.playing)
				{
					state.playing = false;
					state.time = 0f;
				}
			}
			played.playing = true;
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in states)
			{
				state.playing = false;
				state.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState state in states)
			{
				state.time = 0f;
			}
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in states)
			{
				if (state.playing)
				{
					state.time += deltaTime * state.speed;
					if ((state.speed > 0f && state.time >= state.length) || (state.speed < 0f && state.time <= 0f))
					{
						state.playing = false;
						state.time = 0f;
					}
				}
			}
		}
	}

	// A blank placeholder; one made by Create has the length of its samples.
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	// Plays until Stop, or until the clip's length has passed unless it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool ignoreListenerVolume;
		private float sourceVolume = 1f;
		private float played;

		public bool isPlaying { get; private set; }

		public float volume
		{
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01(value); }
		}

		public void Play()
		{
			if (clip != null)
			{
				isPlaying = true;
				played = 0f;
			}
		}

		public void Stop()
		{
			isPlaying = false;
			played = 0f;
		}

		internal void Advance(float deltaTime)
		{
			if (isPlaying && !loop)
			{
				played += deltaTime;
				if (played >= clip.length)
				{
					isPlaying = false;
				}
			}
		}
	}
}
