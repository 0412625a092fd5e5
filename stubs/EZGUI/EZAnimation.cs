// Stand-in for EZ GUI's animations: EZAnimator, EZAnimation and FadeSprite, FadeText, AnimatePosition,
// AnimateRotation, AnimateScale. EZAnimator is made on demand on an object kept across levels; its Update steps every
// running animation by Time.deltaTime. Modes as in EZ GUI: To (and `On`, which the game names but EZ GUI lacks) and
// FromTo go to the absolute dest, By adds dest to the start. The forms without a start value start from the current
// value when the delay is over. A negative duration loops ping-pong until ended; a zero duration sets the end value
// at once. End() jumps to the end value and calls the end delegate. Positions, angles and scales are local. Only these
// five animations and three easings (linear, quadraticIn, sinusInOut); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
	static EZAnimator theInstance;
	internal List<EZAnimation> animations = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get { return Engine.Own(ref theInstance); }
	}

	void Update()
	{
		foreach (EZAnimation anim in animations.ToArray())
		{
			anim.Step(Time.deltaTime);
		}
		animations.RemoveAll(a => !a.running);
	}

	public void EndAll()
	{
		foreach (EZAnimation anim in animations.ToArray())
		{
			anim.End();
		}
	}

	// Ends the animations of that object.
	public void End(GameObject subject)
	{
		foreach (EZAnimation anim in animations.ToArray())
		{
			if (anim.subject == subject)
			{
				anim.End();
			}
		}
	}
}

public abstract class EZAnimation
{
	public enum ANIM_MODE { By, To, FromTo, On }
	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public bool running;
	internal GameObject subject;
	ANIM_MODE mode;
	float[] begin, dest, start, delta;
	Interpolator interpolator;
	float duration, wait, elapsed;
	bool loop, started, backwards;
	CompletionDelegate startDelegate, endDelegate;

	public static float linear(float time, float start, float delta, float duration)
	{
		return delta * time / duration + start;
	}

	public static float quadraticIn(float time, float start, float delta, float duration)
	{
		time /= duration;
		return delta * time * time + start;
	}

	public static float sinusInOut(float time, float start, float delta, float duration)
	{
		return -delta / 2f * (Mathf.Cos(Mathf.PI * time / duration) - 1f) + start;
	}

	// The animated value, as floats.
	protected abstract float[] Get();
	protected abstract void Set(float[] value);

	protected static float[] Floats(Color c)
	{
		return new float[] { c.r, c.g, c.b, c.a };
	}

	protected static float[] Floats(Vector3 v)
	{
		return new float[] { v.x, v.y, v.z };
	}

	// Starts the animation; from is null for the forms that start from the current value.
	protected EZAnimation Run(GameObject animated, ANIM_MODE animMode, float[] from, float[] to, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		subject = animated;
		mode = animMode;
		begin = from;
		dest = to;
		interpolator = interp;
		loop = dur < 0f;
		duration = Mathf.Abs(dur);
		wait = delay;
		startDelegate = startDel;
		endDelegate = endDel;
		running = true;
		EZAnimator.instance.animations.Add(this);
		if (wait <= 0f)
		{
			Begin();
			if (duration == 0f)
			{
				End();
			}
		}
		return this;
	}

	void Begin()
	{
		started = true;
		start = begin ?? Get();
		delta = new float[start.Length];
		for (int i = 0; i < start.Length; i++)
		{
			delta[i] = (mode == ANIM_MODE.By) ? dest[i] : dest[i] - start[i];
		}
		Set(start);
		if (startDelegate != null)
		{
			startDelegate(this);
		}
	}

	void Apply(float fraction)
	{
		float[] value = new float[start.Length];
		for (int i = 0; i < start.Length; i++)
		{
			value[i] = start[i] + delta[i] * fraction;
		}
		Set(value);
	}

	internal void Step(float deltaTime)
	{
		if (!running || subject == null)
		{
			running = false;
			return;
		}
		if (!started)
		{
			wait -= deltaTime;
			if (wait > 0f)
			{
				return;
			}
			deltaTime = -wait;
			Begin();
		}
		elapsed += deltaTime;
		if (elapsed >= duration)
		{
			if (!loop)
			{
				End();
				return;
			}
			elapsed %= duration;
			backwards = !backwards;
		}
		Apply(interpolator(backwards ? duration - elapsed : elapsed, 0f, 1f, duration));
	}

	public void End()
	{
		if (!running)
		{
			return;
		}
		running = false;
		if (subject == null)
		{
			return;
		}
		if (!started)
		{
			Begin();
		}
		Apply(1f);
		if (endDelegate != null)
		{
			endDelegate(this);
		}
	}

	// Stops the animation where it is and drops its delegates.
	public void Clear()
	{
		running = false;
		startDelegate = null;
		endDelegate = null;
	}
}

public class FadeSprite : EZAnimation
{
	SpriteRoot sprite;

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return (FadeSprite)new FadeSprite { sprite = sprite }.Run(sprite.gameObject, mode, null, Floats(dest), interp, dur, delay, startDel, endDel);
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return (FadeSprite)new FadeSprite { sprite = sprite }.Run(sprite.gameObject, mode, Floats(begin), Floats(dest), interp, dur, delay, startDel, endDel);
	}

	protected override float[] Get()
	{
		return Floats(sprite.color);
	}

	protected override void Set(float[] v)
	{
		sprite.SetColor(new Color(v[0], v[1], v[2], v[3]));
	}
}

public class FadeText : EZAnimation
{
	SpriteText text;

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return (FadeText)new FadeText { text = text }.Run(text.gameObject, mode, Floats(begin), Floats(dest), interp, dur, delay, startDel, endDel);
	}

	protected override float[] Get()
	{
		return Floats(text.color);
	}

	protected override void Set(float[] v)
	{
		text.SetColor(new Color(v[0], v[1], v[2], v[3]));
	}
}

public class AnimatePosition : EZAnimation
{
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return (AnimatePosition)new AnimatePosition().Run(sub, mode, Floats(begin), Floats(dest), interp, dur, delay, startDel, endDel);
	}

	protected override float[] Get()
	{
		return Floats(subject.transform.localPosition);
	}

	protected override void Set(float[] v)
	{
		subject.transform.localPosition = new Vector3(v[0], v[1], v[2]);
	}
}

public class AnimateRotation : EZAnimation
{
	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return (AnimateRotation)new AnimateRotation().Run(sub, mode, null, Floats(dest), interp, dur, delay, startDel, endDel);
	}

	protected override float[] Get()
	{
		return Floats(subject.transform.localEulerAngles);
	}

	protected override void Set(float[] v)
	{
		subject.transform.localEulerAngles = new Vector3(v[0], v[1], v[2]);
	}
}

public class AnimateScale : EZAnimation
{
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return (AnimateScale)new AnimateScale().Run(sub, mode, Floats(begin), Floats(dest), interp, dur, delay, startDel, endDel);
	}

	protected override float[] Get()
	{
		return Floats(subject.transform.localScale);
	}

	protected override void Set(float[] v)
	{
		subject.transform.localScale = new Vector3(v[0], v[1], v[2]);
	}
}
