// Stand-in for the game engine's camera, art and sound types (not the real engine): plain data, nothing drawn or heard.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		/// <summary>
		/// Any enabled camera counts here, unlike Unity, whose Camera.main also requires the
		/// MainCamera tag.
		/// </summary>
		public static Camera main { get { foreach (var c in Engine.All<Camera>(false)) if (c.enabled) return c; return null; } }
		/// <summary>z is the depth in front of the camera (negative behind).</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * (l.z == 0 ? 1e-6f : l.z);
			return new Vector3((l.x / (h * pixelWidth / pixelHeight) + 1) / 2 * pixelWidth, (l.y / h + 1) / 2 * pixelHeight, l.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		float duration = 5;
		bool loop = true, playing;
		double started;
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float duration { get => ps.duration; set => ps.duration = value; }
			public bool loop { get => ps.loop; set => ps.loop = value; }
		}
		public MainModule main => new MainModule(this);
		/// <summary>Playing from Play until Stop, or until its duration has passed when not looping.</summary>
		public bool isPlaying => playing && (loop || Time.t < started + duration);
		public void Play() { playing = true; started = Time.t; }
		public void Stop() { playing = false; }
	}

	public class Texture2D : Object { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, even past a non-looping clip's end, unlike Unity, where
		/// it then turns false.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public class Canvas : Behaviour { }

}
