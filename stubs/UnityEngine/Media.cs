// Stand-in for UnityEngine (Unity 4 engine API): audio, animation, particles, renderers, camera, materials,
// textures, fonts, sprites. State only: nothing is drawn or played; Camera maps world to screen/viewport as identity.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, whereas Unity clears it once a clip that does not loop
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Always returns true and plays nothing, whereas Unity returns false when the clip cannot
		/// be played.
		/// </summary>
		public bool Play(string animation) { return true; }
	}

	public class Animator : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get; set; }
	}

	public class Renderer : Component
	{
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } }
		public Material sharedMaterial { get { return material; } }
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class Sprite : Object { }

	public class Font : Object { }

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
	}

	public class Camera : Behaviour
	{
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}
}
