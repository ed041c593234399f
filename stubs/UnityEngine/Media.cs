// Stands in for Unity's audio, particle, animator, renderer, material, texture and camera types:
// plain holders of their state, with no output.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		/// <summary>
		/// In this stub, isPlaying stays true once it is set, because nothing ever ends playback.
		/// In Unity, it turns false when a clip that does not loop finishes.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { isPlaying = true; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;

		static AudioListener() { Engine.OnReset += () => volume = 1; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;

		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public void Play(int stateNameHash) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// This stub gives a new shader for any name. Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { Color c; colors.TryGetValue("_Color", out c); return c; } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;

		// As in Unity, reading material gives this renderer its own copy first.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial != instance) sharedMaterial = instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				return sharedMaterial;
			}
			set { sharedMaterial = instance = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
	}
}
