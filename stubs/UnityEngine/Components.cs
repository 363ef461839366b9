// Stand-in for Unity's built-in components and assets that the game's scripts touch: Camera,
// Animation, AudioSource, ParticleSystem, Renderer, MeshFilter, and the plain holders AudioClip,
// Material, Shader, Texture, Texture2D and Mesh (blank placeholders for art). Animation has named
// clips and no motion; sound and particles last for their length and make no sound or picture.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.camera;
			}
		}

		Rect PixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		// Half the height of the view at depth 1 (perspective) or in world units (orthographic).
		float HalfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect px = PixelRect;
			Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hy = orthographic ? HalfHeight : HalfHeight * c.z, hx = hy * px.width / px.height;
			return new Vector3(px.x + (c.x / hx + 1) / 2 * px.width, px.y + (c.y / hy + 1) / 2 * px.height, c.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect px = PixelRect;
			float hy = HalfHeight, hx = hy * px.width / px.height;
			Vector3 v = new Vector3(((position.x - px.x) / px.width * 2 - 1) * hx, ((position.y - px.y) / px.height * 2 - 1) * hy, 1);
			if (orthographic) {
				return new Ray(transform.position + transform.rotation * new Vector3(v.x, v.y, 0), transform.forward);
			}
			return new Ray(transform.position, transform.rotation * v);
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>The clip that Play() plays.</summary>
		public string clip;
		/// <summary>Clip names with their lengths in seconds.</summary>
		public Dictionary<string, float> clips = new Dictionary<string, float>();
		double m_PlayedAt;

		/// <summary>The clip played last, playing or not.</summary>
		public string lastPlayed { get; private set; }
		public bool isPlaying { get { return lastPlayed != null && Engine.s_Time - m_PlayedAt < clips[lastPlayed]; } }

		public void AddClip(string name, float length)
		{
			clips[name] = length;
			if (clip == null) { clip = name; }
		}

		public void Play() { Play(clip); }
		public void Play(string name)
		{
			if (name == null || !clips.ContainsKey(name)) {
				Debug.Log("The animation state " + name + " could not be played because it couldn't be found!");
				return;
			}
			lastPlayed = name;
			m_PlayedAt = Engine.s_Time;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		AudioClip m_Playing;
		double m_PlayedAt;

		// Sound runs on real time, whatever the time scale.
		public bool isPlaying { get { return m_Playing != null && (Engine.s_RealTime - m_PlayedAt) * pitch < m_Playing.length; } }

		public void Play()
		{
			m_Playing = clip;
			m_PlayedAt = Engine.s_RealTime;
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool playOnAwake = true;
		double m_PlayedAt = Engine.s_Time;
		bool m_Played;

		public void Play()
		{
			m_Played = true;
			m_PlayedAt = Engine.s_Time;
		}

		public bool IsAlive() { return (m_Played || playOnAwake) && Engine.s_Time - m_PlayedAt < duration; }
	}

	public class Renderer : Component
	{
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { name = shader.name; }
		public Texture mainTexture { get { return m_Textures.GetValueOrDefault("_MainTex"); } set { m_Textures["_MainTex"] = value; } }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
