// Part of the stand-in of the Unity engine: renderers, materials, cameras, particles, animations and textures.
// Nothing is drawn: they keep their state, and renderers learn whether the main camera sees them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object
	{
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] materialList = new Material[0];
		private int materialsOwner;
		private bool visible;
		private static readonly HashSet<Renderer> seen = new HashSet<Renderer>();

		public bool isVisible { get { return visible; } }

		/// <summary>The materials; a renderer given none has one plain material. A copy made by Instantiate gets its own
		/// materials the first time it asks for them, as Unity instances them per renderer.</summary>
		public Material[] materials
		{
			get
			{
				if (materialList.Length == 0) materialList = new[] { new Material(Shader.Find("Diffuse")) };
				if (materialsOwner != GetInstanceID()) materials = materialList.Select(m => new Material(m)).ToArray();
				return materialList;
			}
			set
			{
				materialList = value;
				materialsOwner = GetInstanceID();
			}
		}

		public Material material
		{
			get { return materials[0]; }
			set { materials[0] = value; }
		}

		/// <summary>
		/// Called by the frame driver after LateUpdate: a renderer is visible while it is enabled on an active object and
		/// Camera.main sees its position; OnBecameVisible / OnBecameInvisible are sent when that changes.
		/// </summary>
		internal static void UpdateVisibility()
		{
			Camera view = Camera.main;
			List<Renderer> now = Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>().ToList();
			foreach (Renderer r in seen.Except(now).ToList()) {
				// Switched off, destroyed or on an inactive object: no message reaches it, as in Unity.
				r.visible = false;
				seen.Remove(r);
			}
			foreach (Renderer r in now) {
				seen.Add(r);
				bool sees = r.enabled && view != null && view.Sees(r.transform.position);
				if (sees == r.visible) continue;
				r.visible = sees;
				if (r) r.gameObject.SendMessage(sees ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public int cullingMask = -1;

		private const float NearClip = 0.3f, FarClip = 1000f, Margin = 1f;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		private float aspect { get { return (float)Screen.width / Screen.height; } }

		private float HalfHeightAt(float depth)
		{
			return depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		/// <summary>A screen point (pixels from the bottom left, z the distance in front of the camera) in the world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			Vector3 local = new Vector3(
				(position.x / Screen.width * 2f - 1f) * halfHeight * aspect,
				(position.y / Screen.height * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>Whether a point is inside the view frustum, widened by a small margin for the size of objects.</summary>
		internal bool Sees(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			if (local.z < NearClip || local.z > FarClip) return false;
			float halfHeight = HalfHeightAt(local.z);
			return Math.Abs(local.x) <= halfHeight * aspect + Margin && Math.Abs(local.y) <= halfHeight + Margin;
		}
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;
		public float startLifetime = 5f;

		private bool begun, playing;
		private float playStart;
		private float aliveUntil = float.NegativeInfinity;

		/// <summary>With no Awake for engine components, a system set to play on awake starts when first used.</summary>
		private void Begin()
		{
			if (begun) return;
			begun = true;
			if (playOnAwake) Play();
		}

		public bool isPlaying
		{
			get
			{
				Begin();
				return playing && (loop || Time.time < playStart + duration);
			}
		}

		public void Play()
		{
			begun = playing = true;
			playStart = Time.time;
			aliveUntil = loop ? float.PositiveInfinity : Time.time + duration + startLifetime;
		}

		/// <summary>Stops emitting; the particles out already live on for their lifetime.</summary>
		public void Stop()
		{
			Begin();
			playing = false;
			aliveUntil = Math.Min(aliveUntil, Time.time + startLifetime);
		}

		public void Emit(int count)
		{
			Begin();
			if (count > 0) aliveUntil = Math.Max(aliveUntil, Time.time + startLifetime);
		}

		public bool IsAlive(bool withChildren)
		{
			Begin();
			if (Time.time < aliveUntil) return true;
			return withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		/// <summary>Seconds the clip lasts (an asset's value; the scenes set it).</summary>
		public float length = 1f;
	}

	/// <summary>The state of one clip in an Animation (a view on the Animation's lists).</summary>
	public class AnimationState
	{
		private readonly Animation owner;
		private readonly int index;

		internal AnimationState(Animation owner, int index)
		{
			this.owner = owner;
			this.index = index;
		}

		public string name { get { return owner.names[index]; } }

		public WrapMode wrapMode
		{
			get { return owner.wrapModes[index]; }
			set { owner.wrapModes[index] = value; }
		}
	}

	/// <summary>Plays clips by name: it keeps which clip plays and which wait in the queue. A clip that plays once ends
	/// after its length in game time, and the next queued clip plays on from there.</summary>
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		internal List<string> names = new List<string>();
		internal List<WrapMode> wrapModes = new List<WrapMode>();
		private List<AnimationClip> clips = new List<AnimationClip>();
		private string playing;
		private float playStart;
		private List<string> queued = new List<string>();

		public void AddClip(AnimationClip clip, string newName)
		{
			names.Add(newName);
			clips.Add(clip);
			wrapModes.Add(WrapMode.Default);
		}

		/// <summary>Ends the clips that played once and have run their length, handing on to the queue.</summary>
		private void Advance()
		{
			while (playing != null)
			{
				int i = names.IndexOf(playing);
				if ((wrapModes[i] == WrapMode.Default ? wrapMode : wrapModes[i]) != WrapMode.Once || Time.time < playStart + clips[i].length) return;
				playStart += clips[i].length;
				playing = queued.Count > 0 ? queued[0] : null;
				if (queued.Count > 0) queued.RemoveAt(0);
			}
		}

		public bool IsPlaying(string name)
		{
			Advance();
			return playing == name;
		}

		public AnimationState this[string name]
		{
			get
			{
				int i = names.IndexOf(name);
				return i < 0 ? null : new AnimationState(this, i);
			}
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			if (!names.Contains(animation)) return false;
			playing = animation;
			playStart = Time.time;
			queued.Clear();
			return true;
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			if (!names.Contains(animation)) return null;
			Advance();
			if (queue == QueueMode.PlayNow || playing == null) Play(animation, PlayMode.StopSameLayer);
			else queued.Add(animation);
			return this[animation];
		}

		/// <summary>No time passes here, so a fade is a switch.</summary>
		public void CrossFade(string animation)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			return PlayQueued(animation, queue);
		}

		public void Stop()
		{
			playing = null;
			queued.Clear();
		}
	}
}
