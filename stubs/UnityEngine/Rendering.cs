// Stand-in for the Unity engine: cameras, renderers, lights, particles, GUI and audio keep their properties only;
// what a player would see or hear is printed instead.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Bounds bounds { get; internal set; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string property, Color color) { colors[property] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material { name = "Default-Material" }); } set { mat = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSpeed = 5;
		public float startLifetime = 5;
		public float startSize = 1;
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		float halfWidth { get { return orthographicSize * rect.width * Screen.width / (rect.height * Screen.height); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * halfWidth, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			float vx = (w.x - p.x) / (2 * halfWidth) + 0.5f, vy = (w.y - p.y) / (2 * orthographicSize) + 0.5f;
			return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, w.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			float vx = (s.x / Screen.width - rect.x) / rect.width, vy = (s.y / Screen.height - rect.y) / rect.height;
			return new Ray(ViewportToWorldPoint(new Vector3(vx, vy, 0.3f)), Vector3.forward);
		}
	}

	public class GUIText : Behaviour
	{
		string shown = "";
		public Color color = Color.white;
		public string text
		{
			get { return shown; }
			set
			{
				if (value != shown) Engine.print("GUIText on " + gameObject.name + " shows \"" + value + "\"");
				shown = value;
			}
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;

		public void Play()
		{
			Engine.print("AudioSource on " + gameObject.name + " plays " + (clip ? clip.name : "no clip"));
		}

		public void Stop() { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Engine.print("Sound " + (clip ? clip.name : "no clip") + " at " + position + " volume " + volume);
		}
	}

	// The editor's gizmos; never drawn here.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
