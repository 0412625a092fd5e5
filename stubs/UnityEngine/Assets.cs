// Stand-in for Unity's assets and the components that show or play them. There is no art and no sound: a texture is
// an opaque white picture of a fixed size (256x256), a movie has no frames (without `loop` it has ended as soon as it
// is played), a sound keeps playing until stopped. AudioSource.Play prints `sound NAME` (the clip's name, else the
// object's), a TextMesh text change prints `text OBJECT: TEXT`. The camera maps world units to pixels with the
// screen's centre at world (0,0); Camera.main is one camera that outlives level loads.
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width
		{
			get { return 256; }
		}

		public int height
		{
			get { return 256; }
		}
	}

	public class Texture2D : Texture
	{
		public Color GetPixel(int x, int y)
		{
			return Color.white;
		}
	}

	public class MovieTexture : Texture
	{
		bool playing;

		public bool loop;

		public bool isPlaying
		{
			get { return playing && loop; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture
		{
			// Each read makes a new Texture2D named after the material. In Unity mainTexture
			// returns the material's own texture every time.
			get { return new Texture2D { name = name }; }
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial
		{
			// Each read makes a new Material. In Unity sharedMaterial returns the same shared
			// material, so two reads are equal objects.
			get { return new Material { name = name }; }
		}
	}

	public class AudioClip : Object
	{
		public bool isReadyToPlay
		{
			get { return true; }
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Print("sound " + (clip != null ? clip.name : name));
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Engine.Print("sound " + clip.name);
		}
	}

	// A download, done at once: the file's picture or sound, as blank assets named after the file.
	public class WWW
	{
		string url;

		public WWW(string url)
		{
			this.url = url;
		}

		public bool isDone
		{
			get { return true; }
		}

		public Texture2D texture
		{
			get { return new Texture2D { name = Path.GetFileNameWithoutExtension(url) }; }
		}

		public AudioClip audioClip
		{
			get { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
		}
	}

	// Its texture is a movie: the game casts it to MovieTexture (ScreenTitle.cs:86, ScreenNag.cs:48, ScreenBackground.cs:135).
	public class GUITexture : Component
	{
		Texture shown;

		public Texture texture
		{
			get { return shown ?? (shown = new MovieTexture { name = name }); }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class TextMesh : Component
	{
		string shown;

		public string text
		{
			get { return shown; }
			set { shown = Engine.SetText(this, shown, value); }
		}
	}

	public class Camera : Component
	{
		static Camera mainCamera_;

		public static Camera main
		{
			get
			{
				if (mainCamera_ == null)
				{
					mainCamera_ = new GameObject("Main Camera", true).AddComponent<Camera>();
				}
				return mainCamera_;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
		}
	}
}
