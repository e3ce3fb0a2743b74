// Stand-in for the Unity engine: built-in components without rendering or physics (camera, renderers, audio and particles that only record).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] private float m_OrthographicSize = 5f;

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

		/// <summary>The first enabled camera tagged "MainCamera" in the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in World.FindObjects(typeof(Camera)))
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>Orthographic: the screen point on the camera plane, looking forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float unitsPerPixel = 2f * m_OrthographicSize / Screen.height;
			var offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0f);
			return new Ray(transform.position + offset, new Vector3(0f, 0f, 1f));
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private Material m_Material;

		public Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private bool m_Loop;
		[SerializeField] private bool m_Mute;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = m_Clip != null;
			Record(m_Clip);
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Record(clip); }

		private static void Record(AudioClip clip)
		{
			if (clip != null) EngineHost.Played.Add(clip.name);
		}
	}

	/// <summary>Records only: emitted particles add to particleCount.</summary>
	public sealed class ParticleSystem : Component
	{
		[SerializeField] private Color m_StartColor = Color.white;

		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	/// <summary>No physics runs, so no collision is ever reported; the type is here for the handlers.</summary>
	public class Collision2D
	{
		public ContactPoint2D[] contacts { get; internal set; }
		public Transform transform { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>No physics: nothing is hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct LayerMask
	{
		private static readonly List<string> builtIn = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>Only Unity's built-in layers exist; other names count for nothing.</summary>
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames)
			{
				int i = n.Length == 0 ? -1 : builtIn.IndexOf(n);
				if (i >= 0) mask |= 1 << i;
			}
			return mask;
		}
	}
}
