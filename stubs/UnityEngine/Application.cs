// Stand-in for Unity's Application, Resources and Debug. LoadLevel/LoadLevelAsync take effect at the end of the frame:
// the old level's objects go (except DontDestroyOnLoad ones) and the new level is an object NAME carrying the
// MonoBehaviour NAME, and an object NAMEUI carrying NAMEUI where that type exists (ScreenArcadeMode finds it by that
// name); it prints `level NAME`. dataPath is the repository's Assets folder ($PIRATE_ASSETS, else the first "Assets"
// folder found walking up from the program's folder); the platform is LinuxPlayer (neither Windows nor OSX).
// Resources.Load gives the file Assets/Resources/PATH.* as a TextAsset (the game loads only text, UTF-8), or null when
// there is none. Quit and OpenURL print `quit` / `url URL`; Debug.Log prints `log MESSAGE`. No asynchronous loading:
// an AsyncOperation is an empty token.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		LinuxPlayer
	}

	public class AsyncOperation
	{
	}

	public static class Application
	{
		static string pending;
		static string assets;

		public static string loadedLevelName = string.Empty;
		public static bool isLoadingLevel;
		public static bool runInBackground;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static string dataPath
		{
			get
			{
				if (assets == null)
				{
					assets = Environment.GetEnvironmentVariable("PIRATE_ASSETS");
					for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(assets) && d != null; d = d.Parent)
					{
						if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
						{
							assets = Path.Combine(d.FullName, "Assets");
						}
					}
				}
				return assets;
			}
		}

		public static void LoadLevel(string name)
		{
			pending = name;
			isLoadingLevel = true;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		internal static void EndOfFrame()
		{
			if (pending == null)
			{
				return;
			}
			string name = pending;
			pending = null;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.destroyed && !go.Root.prefab && !go.Root.keep)
				{
					Object.Destroy(go.Root);
				}
			}
			loadedLevelName = name;
			isLoadingLevel = false;
			Engine.Print("level " + name);
			GameObject level = new GameObject(name);
			foreach (string typeName in new string[] { name, name + "UI" })
			{
				Type type = Engine.FindType(typeName);
				if (type != null)
				{
					(typeName == name ? level : new GameObject(typeName)).AddComponent(type);
				}
			}
		}

		public static void OpenURL(string url)
		{
			Engine.Print("url " + url);
		}

		public static void Quit()
		{
			if (!Engine.HasQuit)
			{
				Engine.Print("quit");
				Engine.Quit();
			}
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];

		// UTF-8, a byte order mark left out.
		public string text
		{
			get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
			string name = Path.GetFileName(path);
			foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*") : new string[0])
			{
				if (Path.GetFileNameWithoutExtension(file) == name)
				{
					return new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print("log " + message);
		}
	}
}
