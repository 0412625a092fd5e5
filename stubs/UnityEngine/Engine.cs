// Stand-in for the Unity player loop: not Unity API, but the hooks the host (play/) and the tests drive it with.
// Frame() runs one frame (Start, Update, Invoke, coroutines, OnGUI, then a pending level load); MouseMove/MouseButton/
// Key/Type set the input of the next frame; Print is where every line a person would see goes. It also keeps the
// object list and does the scene stand-in's work: type lookup by name and blank placeholders for inspector fields.
// No physics, no rendering, no LateUpdate/FixedUpdate, no OnEnable/OnDisable. An exception in a message is written
// to standard error and the frame goes on, as Unity logs it and goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<string> Output = new List<string>();
		public static bool HasQuit;

		// Every GameObject not destroyed, templates included, in creation order.
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static int frameCount;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		public static void Print(string line)
		{
			Console.Out.WriteLine(line);
			Output.Add(line);
		}

		// A text set on a TextMesh, SpriteText or EZ GUI control: prints `text OBJECT: TEXT` (newlines shown as \n) when
		// it changes; returns the new text.
		internal static string SetText(Component owner, string oldText, string newText)
		{
			if (newText != oldText)
			{
				Print("text " + owner.name + ": " + (newText ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\\n"));
			}
			return newText;
		}

		public static void Frame()
		{
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			frameCount++;

			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && Running(b))
				{
					Awake(b);
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && Running(b))
				{
					Call(b, "Update");
				}
			}
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.target.destroyed)
				{
					invokes.Remove(i);
				}
				else if (Time.time >= i.time)
				{
					invokes.Remove(i);
					Call(i.target, i.method);
				}
			}
			foreach (Coroutine co in routines.ToArray())
			{
				if (!Running(co.owner))
				{
					// a coroutine dies with its object or when the object is deactivated, as in Unity
					routines.Remove(co);
				}
				else if (co.frame != frameCount && Time.time >= co.wait)
				{
					Step(co);
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && Running(b))
				{
					Call(b, "OnGUI");
				}
			}
			Application.EndOfFrame();
			Input.EndOfFrame();
		}

		public static void MouseMove(float x, float y)
		{
			Input.mouse = new Vector3(x, y, 0f);
		}

		public static void MouseButton(int button, bool down)
		{
			Input.held[button] = down;
			Input.down[button] |= down;
		}

		public static void Key(KeyCode key, bool down)
		{
			if (down)
			{
				Input.keys.Add(key);
				Input.keysDown.Add(key);
			}
			else
			{
				Input.keys.Remove(key);
				Input.keysUp.Add(key);
			}
		}

		public static void Type(string text)
		{
			Input.typed += text;
		}

		public static void Quit()
		{
			if (HasQuit)
			{
				return;
			}
			HasQuit = true;
			foreach (MonoBehaviour b in Behaviours())
			{
				Call(b, "OnApplicationQuit");
			}
		}

		// The live component of that type name (the first active one); else a new object of that name carrying it.
		public static Component FindComponent(string typeName)
		{
			System.Type type = FindType(typeName);
			if (type == null)
			{
				return null;
			}
			foreach (Object o in Object.FindObjectsOfType(type))
			{
				return (Component)o;
			}
			return new GameObject(typeName).AddComponent(type);
		}

		// Whether the scene holds an object of that name, active or not (templates and destroyed objects aside).
		public static bool InScene(string name)
		{
			return objects.Exists(go => go.name == name && !go.destroyed && !go.Root.prefab);
		}

		// ---- the player's work behind the API ----

		// The add-ons' own component (EZAnimator, UIManager): made on first use on an object of its name, kept across
		// levels.
		internal static T Own<T>(ref T instance) where T : MonoBehaviour
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.Live)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour)
						{
							list.Add((MonoBehaviour)c);
						}
					}
				}
			}
			return list;
		}

		static bool Running(MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject.Live;
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		// Awake for the components of an object (and its children) that has just become live.
		internal static void AwakeTree(GameObject go)
		{
			if (!go.Live)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				Awake(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				AwakeTree(child.gameObject);
			}
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Calls a message without arguments (private methods too, declared here or in a base class); no receiver is
		// required.
		internal static void Call(Component target, string name)
		{
			string key = target.GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (System.Type t = target.GetType(); t != null && m == null; t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				}
				methods[key] = m;
			}
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}

		// Runs a coroutine up to its next yield: null = next frame, WaitForSeconds, a nested IEnumerator. A finished one
		// leaves the list.
		internal static void Step(Coroutine co)
		{
			co.frame = frameCount;
			try
			{
				while (co.stack.Count > 0)
				{
					IEnumerator e = co.stack.Peek();
					if (!e.MoveNext())
					{
						co.stack.Pop();
						continue;
					}
					if (e.Current is IEnumerator)
					{
						co.stack.Push((IEnumerator)e.Current);
						continue;
					}
					if (e.Current is WaitForSeconds)
					{
						co.wait = Time.time + ((WaitForSeconds)e.Current).seconds;
					}
					return;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("exception in coroutine of " + co.owner.GetType().Name + ": " + e);
			}
			routines.Remove(co);
		}

		static Dictionary<string, System.Type> types = new Dictionary<string, System.Type>();

		// A Component type by its name, over the loaded assemblies: the game's (global namespace) and the stand-ins'.
		internal static System.Type FindType(string name)
		{
			System.Type found;
			if (types.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
				{
					return types[name] = t;
				}
			}
			return null;
		}

		// The scene stand-in: a component the player creates gets a blank placeholder in each null public field of an
		// engine (stand-in) type. Only the project's components are filled, not the stand-ins' own.
		internal static void FillPlaceholders(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly)
			{
				return;
			}
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!f.IsInitOnly && f.GetValue(c) == null)
				{
					object value = Placeholder(f.FieldType, f.Name, c.gameObject);
					if (value != null)
					{
						f.SetValue(c, value);
					}
				}
			}
		}

		static object Placeholder(System.Type type, string name, GameObject owner)
		{
			if (type.Assembly != typeof(Object).Assembly)
			{
				return null;
			}
			if (type == typeof(GameObject))
			{
				// an inactive template, like a prefab: "PrefabPanelOptions" gives "PanelOptions", so its clone is "PanelOptions(Clone)"
				return new GameObject(name.StartsWith("Prefab") ? name.Substring(6) : name, true);
			}
			if (type == typeof(GameObject[]))
			{
				// The one GameObject[] field, ScreenTitleUI.Players, is indexed 0..5 (ScreenTitleUI.cs:121-133, 263): six
				// scene objects "Players1".."Players6" under one parent "Players" (one radio group).
				GameObject group = new GameObject(name);
				GameObject[] array = new GameObject[6];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = new GameObject(name + (i + 1));
					array[i].transform.Attach(group.transform);
				}
				return array;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				// a child object named after the field, carrying the component
				GameObject go = new GameObject(name);
				go.transform.Attach(owner.transform);
				return go.AddComponent(type);
			}
			if (type == typeof(GUIStyle))
			{
				return new GUIStyle();
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				// an asset (Texture, Material, Shader) named after the field; a Texture is a blank Texture2D
				Object asset = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
				asset.name = name;
				return asset;
			}
			return null;
		}
	}
}
