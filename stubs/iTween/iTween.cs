// Stand-in for iTween: only MoveTo(GameObject, Hash(...)) with "position" or "path", "time" (seconds, default 1),
// "easetype" (easeOutExpo by default, or easeInOutSine), "oncomplete" and "oncompletetarget". The move is in world
// space, along straight lines through the path's points. While it moves the object has an iTween component; at the
// end it is removed and oncomplete is sent to oncompletetarget (else the moved object) without needing a receiver.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, easeInOutSine }

	Vector3[] points;
	float time = 1f;
	float elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	string onComplete;
	GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// A new move replaces the one the object is making.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween old = (iTween)target.GetComponent(typeof(iTween));
		if (old != null)
		{
			Destroy(old);
		}
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		Vector3 from = target.transform.position;
		if (args.Contains("path"))
		{
			Vector3[] path = (Vector3[])args["path"];
			tween.points = new Vector3[path.Length + 1];
			tween.points[0] = from;
			path.CopyTo(tween.points, 1);
		}
		else
		{
			tween.points = new Vector3[] { from, (Vector3)args["position"] };
		}
		if (args.Contains("time"))
		{
			tween.time = (float)args["time"];
		}
		if (args.Contains("easetype"))
		{
			tween.easeType = (EaseType)args["easetype"];
		}
		tween.onComplete = (string)args["oncomplete"];
		tween.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < time)
		{
			float t = elapsed / time;
			transform.position = PointAt((easeType == EaseType.easeInOutSine) ? -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f) : 1f - Mathf.Pow(2f, -10f * t));
			return;
		}
		transform.position = points[points.Length - 1];
		Destroy(this);
		if (onComplete != null)
		{
			onCompleteTarget.SendMessage(onComplete);
		}
	}

	// The point at fraction f (0..1) of the path's length.
	Vector3 PointAt(float f)
	{
		float length = 0f;
		for (int i = 1; i < points.Length; i++)
		{
			length += (points[i] - points[i - 1]).magnitude;
		}
		float left = f * length;
		for (int i = 1; i < points.Length; i++)
		{
			float segment = (points[i] - points[i - 1]).magnitude;
			if (left <= segment && segment > 0f)
			{
				return points[i - 1] + (points[i] - points[i - 1]) * (left / segment);
			}
			left -= segment;
		}
		return points[points.Length - 1];
	}
}
