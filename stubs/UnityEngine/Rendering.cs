// Stand-in for the Unity engine (not Unity itself): the orthographic camera's maths, and rendering, sound and
// animation objects that keep what they are given (there is no renderer and no mixer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Starts true here, and the conversions below always use orthographic maths and ignore the
		/// camera's rotation. A new Unity camera is perspective, and Unity's conversions follow its
		/// projection and rotation.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);
		internal readonly RenderTexture source = new RenderTexture(), destination = new RenderTexture();

		public static Camera main
		{
			get
			{
				return Host.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3((s.x / Screen.width - rect.x) / rect.width, (s.y / Screen.height - rect.y) / rect.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3((v.x * rect.width + rect.x) * Screen.width, (v.y * rect.height + rect.y) * Screen.height, v.z);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// Does nothing here, while Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
	}

	public class Shader : Object
	{
		public bool isSupported { get { return true; } }
		/// <summary>
		/// Always returns a new shader with the given name, while Unity's Shader.Find returns null
		/// when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
	}

	public class Sprite : Object
	{
		public Bounds bounds { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			// The texture and pivot are ignored and the bounds are centred on zero, while in Unity
			// the pivot shifts the sprite's bounds.
			return new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)) };
		}
	}

	public class Renderer : Component
	{
		Material instance;
		public bool enabled = true;
		public Material material { get { return instance ?? (instance = new Material(null)); } set { instance = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds
		{
			get
			{
				Vector3 size = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0));
			}
		}
	}

	/// <summary>Records each blit of the frame, with its material.</summary>
	public static class Graphics
	{
		public static readonly List<Material> blits = new List<Material>();
		public static void Blit(Texture source, RenderTexture dest, Material mat) { blits.Add(mat); }
	}

	/// <summary>Records each texture drawn in the frame's OnGUI, with the colour it was drawn in.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<KeyValuePair<Texture, Color>> drawn = new List<KeyValuePair<Texture, Color>>();
		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Texture, Color>(image, color)); }
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Stays true until Stop, while Unity clears isPlaying when a clip that does not loop
		/// reaches its end.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Keeps its parameters; a trigger reads as a bool that stays set. Setting a trigger enters its
	/// state, which sends the animation event the host named for it to the animator's GameObject.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, string> events = new Dictionary<string, string>();
		/// <summary>Names the function that an animation event of the trigger's state calls, as the clip would.</summary>
		public void AddEvent(string trigger, string functionName) { events[trigger] = functionName; }
		public void SetTrigger(string name)
		{
			bools[name] = true;
			string functionName;
			if (events.TryGetValue(name, out functionName)) gameObject.SendMessage(functionName, null);
		}
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public string name;
		public float time, speed = 1f, length;
	}

	/// <summary>Lists the states of the clips the host adds.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName, length = clip.length }); }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}
}
