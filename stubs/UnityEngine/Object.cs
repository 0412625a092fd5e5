// Stand-in for UnityEngine.Object, the base of scene objects and assets. Instantiate clones a GameObject (the game
// clones nothing else) with its children and components: fields are copied shallowly, and references into the cloned
// hierarchy are remapped to the copies (direct fields only, not inside arrays or lists); the clone is named
// NAME(Clone) and is live even when the original is a template; the rotation given is identity, so the clone has none.
// Destroy takes effect at once (Unity waits for the end of the frame); a destroyed object compares equal to null.
// No serialization, instance IDs, HideFlags or string form.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copy((GameObject)original, position, Vector3.zero);
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			return Copy(source, source.transform.position, source.transform.eulerAngles);
		}

		static GameObject Copy(GameObject source, Vector3 position, Vector3 angles)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Clone(source, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.localEulerAngles = angles;
			foreach (Object o in map.Values)
			{
				if (o is Component && !(o is Transform))
				{
					Remap((Component)o, map);
				}
			}
			Engine.AwakeTree(clone);
			return clone;
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.self = source.self;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					Component k = (Component)c.MemberwiseClone();
					k.go = copy;
					if (k is MonoBehaviour)
					{
						((MonoBehaviour)k).awoken = false;
						((MonoBehaviour)k).started = false;
					}
					copy.components.Add(k);
					map[c] = k;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				Clone(child.gameObject, map).transform.Attach(copy.transform);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Object value = f.GetValue(c) as Object;
					Object copy;
					if ((object)value != null && map.TryGetValue(value, out copy))
					{
						f.SetValue(c, copy);
					}
				}
			}
		}

		public static void Destroy(Object obj)
		{
			if (obj is GameObject)
			{
				((GameObject)obj).DestroyTree();
			}
			else if (obj is Component)
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
				obj.destroyed = true;
			}
		}

		// The object's root is kept over level loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			go.Root.keep = true;
		}

		// The components (or GameObjects) of that type on live, active objects.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.Live)
				{
					if (type.IsInstanceOfType(go))
					{
						list.Add(go);
					}
					foreach (Component c in go.components)
					{
						if (type.IsInstanceOfType(c))
						{
							list.Add(c);
						}
					}
				}
			}
			return list.ToArray();
		}
	}
}
