// Stand-in for the Unity engine's components that only hold data here: renderers, materials,
// lights, animation, audio, text, sprites, legacy particles and UI. Nothing is drawn or sounds;
// each holds what the scripts set and read, and audio keeps a count of the sounds asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new Shader, even for a name that matches no shader, where Unity returns
		/// null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}
		/// <summary>
		/// Returns the shared array itself, whereas Unity's materials gives this renderer its own
		/// copies, so edits here reach every renderer using those materials.
		/// </summary>
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Light : Behaviour { }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		/// <summary>
		/// Does nothing, where Unity would fade to the named clip.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetTrigger(string name) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		// Every sound asked for, in order; nothing plays, so isPlaying stays false.
		public static readonly List<AudioClip> Played = new List<AudioClip>();
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get { return false; } }
		public void PlayOneShot(AudioClip clip) { Played.Add(clip); }
		public void Play() { Played.Add(clip); }
		public void Stop() { }
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public struct Particle
	{
		public Vector3 position;
		public Color color;
		public float energy;
	}

	public class ParticleEmitter : Component
	{
		Particle[] list = new Particle[0];
		public bool emit = true;
		public void Emit(int count) { System.Array.Resize(ref list, list.Length + count); }
		public Particle[] particles { get { return (Particle[])list.Clone(); } set { list = (Particle[])value.Clone(); } }
		public int particleCount { get { return list.Length; } }
	}

	public class ParticleRenderer : Renderer { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Image : Graphic { }

	// A button press calls onClick, as the scene's click event would.
	public class Button : Behaviour
	{
		public bool interactable = true;
		public System.Action onClick;
	}
}
