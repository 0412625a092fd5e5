// Stand-in for UnityEngine.Transform: parent and children, positions and angles without a matrix. The world position
// is the parent's world position plus localPosition (rotation and scale do not move children); angles are plain
// Euler angles normalised to [0,360), the world ones being the parent's plus the local ones. Setting `parent` keeps
// the world position, as in Unity. FindChild and GetChild stand in for the scene: a missing child is made blank.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		Vector3 euler;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return (object)p == null ? localPosition : p.position + localPosition; }
			set { localPosition = (object)p == null ? value : value - p.position; }
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = Angles(value); }
		}

		public Vector3 eulerAngles
		{
			get { return (object)p == null ? euler : Angles(p.eulerAngles + euler); }
			set { localEulerAngles = (object)p == null ? value : value - p.eulerAngles; }
		}

		static Vector3 Angles(Vector3 v)
		{
			return new Vector3(Angle(v.x), Angle(v.y), Angle(v.z));
		}

		static float Angle(float a)
		{
			a %= 360f;
			return a < 0f ? a + 360f : a;
		}

		public Transform parent
		{
			get { return p; }
			set
			{
				Vector3 world = position;
				Vector3 angles = eulerAngles;
				Attach(value);
				position = world;
				eulerAngles = angles;
				Engine.AwakeTree(gameObject);
			}
		}

		// Re-parents keeping the local values.
		internal void Attach(Transform newParent)
		{
			if ((object)p != null)
			{
				p.children.Remove(this);
			}
			p = newParent;
			if ((object)newParent != null)
			{
				newParent.children.Add(this);
			}
		}

		public int GetChildCount()
		{
			return children.Count;
		}

		// Like FindChild, a child the scene would have had is made blank (NAME1, NAME2 ...) when the index is past the end
		// (SoundCore.cs:627-628 picks a sweetener among the children of a placeholder AudioSource).
		public Transform GetChild(int index)
		{
			while (children.Count <= index)
			{
				new GameObject(name + (children.Count + 1)).transform.Attach(this);
			}
			return children[index];
		}

		// The child of that name (active or not); when the object has none, a blank one Find made without a parent is
		// taken in, else a blank one is made.
		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
			{
				if (child.name == name)
				{
					return child;
				}
			}
			GameObject found = null;
			foreach (GameObject go in Engine.objects)
			{
				if ((object)found == null && go.blank && go.name == name && (object)go.transform.p == null)
				{
					found = go;
				}
			}
			Transform made = ((object)found == null) ? new GameObject(name).transform : found.transform;
			made.Attach(this);
			return made;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
