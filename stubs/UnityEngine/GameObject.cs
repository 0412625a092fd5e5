// Stand-in for UnityEngine.GameObject (Unity 3 API: `active`, SetActiveRecursively). It also stands in for the scene
// files: Find returns the active object of that name (or one in a panel that is only dismissed) or makes a blank one;
// GetComponent("TypeName") adds the component when the object lacks it. A template (a placeholder prefab) is not in
// the scene: Find, FindObjectsOfType and the frame loop do not see it, and level loads keep it. An object under an
// inactive parent counts as inactive. No tags; SendMessage takes no argument and needs no receiver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool prefab;
		internal bool keep;
		// made by Find for want of the scene's object; its place in the scene is known once FindChild asks for it
		internal bool blank;
		// a panel dismissed by the EZ GUI stand-in: inactive here, but in the scene it is only off screen
		internal bool hidden;
		Transform t;

		public int layer;

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return t; }
		}

		internal GameObject Root
		{
			get { return (object)t.p == null ? this : t.p.gameObject.Root; }
		}

		internal bool ActiveInHierarchy
		{
			get { return self && ((object)t.p == null || t.p.gameObject.ActiveInHierarchy); }
		}

		// In the scene (not a template, not destroyed) and active.
		internal bool Live
		{
			get { return !destroyed && !Root.prefab && ActiveInHierarchy; }
		}

		public bool active
		{
			get { return self; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			self = value;
			Engine.AwakeTree(this);
		}

		public void SetActiveRecursively(bool value)
		{
			SetAll(value);
			Engine.AwakeTree(this);
		}

		void SetAll(bool value)
		{
			self = value;
			foreach (Transform child in t.children)
			{
				child.gameObject.SetAll(value);
			}
		}

		public Renderer renderer
		{
			get { return (Renderer)(GetComponent(typeof(Renderer)) ?? AddComponent(typeof(Renderer))); }
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			Type found = Engine.FindType(type);
			if (found == null)
			{
				return null;
			}
			// iTween is looked up but never added: the code adds it itself and tests for it (ScreenMinigame9.cs:203).
			return GetComponent(found) ?? (type == "iTween" ? null : AddComponent(found));
		}

		// The components of that type on the object and its children, active ones only.
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(type, list);
			return list.ToArray();
		}

		void Collect(Type type, List<Component> list)
		{
			if (ActiveInHierarchy)
			{
				foreach (Component c in components)
				{
					if (type.IsInstanceOfType(c))
					{
						list.Add(c);
					}
				}
				foreach (Transform child in t.children)
				{
					child.gameObject.Collect(type, list);
				}
			}
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.FillPlaceholders(c);
			if (Live)
			{
				Engine.Awake(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Calls the method on every MonoBehaviour of the object; no receiver is required.
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Engine.Call(c, methodName);
				}
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == name && go.Live)
				{
					return go;
				}
			}
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == name && go.InHiddenPanel)
				{
					return go;
				}
			}
			GameObject made = new GameObject(name);
			made.blank = true;
			return made;
		}

		bool InHiddenPanel
		{
			get { return !destroyed && !Root.prefab && (hidden || ((object)t.p != null && t.p.gameObject.InHiddenPanel)); }
		}

		internal void DestroyTree()
		{
			if (destroyed)
			{
				return;
			}
			if ((object)t.p != null)
			{
				t.p.children.Remove(t);
				t.p = null;
			}
			Mark();
		}

		void Mark()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in t.children)
			{
				child.gameObject.Mark();
			}
		}
	}
}
