// Stand-in for UnityEngine.Component and MonoBehaviour (there is no Behaviour: nothing is enabled or disabled). The
// messages (Awake, Start, Update, OnGUI, OnApplicationQuit) are called by Engine through reflection, private methods
// too: Awake when the component is added to a live, active object (or when it becomes so), Start before its first
// Update. Invoke runs a method after a delay in game time; StartCoroutine runs the routine at once up to its first
// yield (null, WaitForSeconds, an IEnumerator).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, time = Time.time + time });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = this;
			co.stack.Push(routine);
			Engine.routines.Add(co);
			Engine.Step(co);
			return co;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wait;
		internal int frame;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
