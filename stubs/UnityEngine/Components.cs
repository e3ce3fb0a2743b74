// Stand-in for the Unity engine: built-in components without rendering (camera, renderers, audio and particles that only record), box colliders and raycasts.
using System;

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

	/// <summary>A box of that size around its object's position (no rotation or scale); Physics.Raycast hits it.</summary>
	public sealed class BoxCollider : Component
	{
		[SerializeField] private Vector3 m_Size = Vector3.one;

		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
	}

	/// <summary>No simulation: only raycasts, against the box colliders.</summary>
	public static class Physics
	{
		/// <summary>The nearest point within maxDistance where the ray meets a box collider of an active object on the masked layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = float.PositiveInfinity;
			foreach (BoxCollider box in World.FindObjects(typeof(BoxCollider)))
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 min = box.transform.position - box.size / 2f, max = box.transform.position + box.size / 2f;
				float enter = 0f, exit = maxDistance;
				Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref enter, ref exit);
				Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref enter, ref exit);
				Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref enter, ref exit);
				if (enter > exit || enter >= nearest) continue;
				nearest = enter;
				hitInfo.point = ray.origin + ray.direction * enter;
			}
			return nearest < float.PositiveInfinity;
		}

		/// <summary>Narrows [enter, exit] (distances along the ray) to where it is between min and max on one axis.</summary>
		private static void Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
		{
			if (direction == 0f)
			{
				if (origin < min || origin > max) enter = float.PositiveInfinity;
				return;
			}
			float near = (min - origin) / direction, far = (max - origin) / direction;
			enter = Math.Max(enter, Math.Min(near, far));
			exit = Math.Min(exit, Math.Max(near, far));
		}
	}

	public struct LayerMask
	{
		/// <summary>The layer names by index: Unity's built-in ones, then the game's own (8 to 31) that the host registers.</summary>
		internal static readonly string[] names = new string[32];

		static LayerMask() { new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }.CopyTo(names, 0); }

		/// <summary>Names that no layer has count for nothing.</summary>
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames)
			{
				int i = NameToLayer(n);
				if (i >= 0) mask |= 1 << i;
			}
			return mask;
		}

		public static int NameToLayer(string layerName) { return layerName.Length == 0 ? -1 : Array.IndexOf(names, layerName); }
	}
}
