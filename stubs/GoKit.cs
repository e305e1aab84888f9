// Stand-in for the GoKit tween library, written for this project from the calls in src/ (no GoKit code).
// It tweens for real: the engine stand-in calls Go.Update once a frame, and tweens advance by
// Time.deltaTime (scaled time, as GoKit does by default).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, BackIn, BackOut, BackInOut, QuadInOut, SineIn, SineInOut }

public enum GoShakeType { Position }

/// <summary>Runs the top-level tweens and chains; a tween inside a chain is run by its chain.</summary>
public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	/// <summary>Creates a tween and starts it at once; it is removed when it completes.</summary>
	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		tween.autoRemove = true;
		tween.play();
		return tween;
	}

	internal static void add(AbstractGoTween tween)
	{
		if (!tweens.Contains(tween))
			tweens.Add(tween);
	}

	/// <summary>Called by the engine once per frame, after the behaviours' Updates and coroutines.</summary>
	internal static void Update()
	{
		float deltaTime = Time.deltaTime;
		// A snapshot, so callbacks may create, play or destroy tweens while this runs.
		foreach (AbstractGoTween tween in tweens.ToArray())
		{
			if (tween.isDestroyed || !tween.isPlaying || tween.inChain)
				continue;
			if (tween.targetGone())
			{
				tween.isDestroyed = true;
				continue;
			}
			if (tween.advance(deltaTime, tween.isReversed) < 0f || tween.isDestroyed)
				continue;
			tween.isPlaying = false;
			tween.fireComplete();
			if (tween.autoRemove && !tween.isPlaying)
				tween.isDestroyed = true;
		}
		tweens.RemoveAll(t => t.isDestroyed || !t.isPlaying || t.inChain);
	}
}

/// <summary>The base of GoTween and GoTweenChain.</summary>
public abstract class AbstractGoTween
{
	internal bool isPlaying, isReversed, isDestroyed, autoRemove, inChain;
	internal Action<AbstractGoTween> onCompleteHandler;

	/// <summary>Moves by deltaTime toward the end of a run in the given direction, applying values.
	/// Returns the time left over once the run's end is reached, or -1 while it is not.</summary>
	internal abstract float advance(float deltaTime, bool backwards);

	/// <summary>Goes back to where a run in the given direction begins.</summary>
	internal abstract void reset(bool backwards);

	internal abstract bool targetGone();

	internal void fireComplete()
	{
		if (onCompleteHandler != null)
			onCompleteHandler(this);
	}

	public void play()
	{
		if (isDestroyed)
			return;
		isPlaying = true;
		if (!inChain)
			Go.add(this);
	}

	public void pause()
	{
		isPlaying = false;
	}

	/// <summary>Back to the start, playing.</summary>
	public void restart()
	{
		rewind(false);
		play();
	}

	/// <summary>Flips the direction; the next play runs the other way from where it stands.</summary>
	public void reverse()
	{
		isReversed = !isReversed;
	}

	/// <summary>Back to the start of the current direction, not playing.</summary>
	public void rewind(bool skipDelay)
	{
		isPlaying = false;
		reset(isReversed);
	}

	/// <summary>Removed from Go; it never runs again.</summary>
	public void destroy()
	{
		isDestroyed = true;
		isPlaying = false;
	}
}

/// <summary>One tween of one target over a duration, after an optional delay.</summary>
public class GoTween : AbstractGoTween
{
	public object target;
	readonly float duration, delay;
	readonly GoEaseType easeType;
	readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	float position; // along delay + duration
	bool begun;     // start values read

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
	{
		this.target = target;
		this.duration = duration;
		delay = config.delay;
		easeType = config.easeType;
		onCompleteHandler = onComplete ?? config.onCompleteHandler;
		foreach (GoTweenProperty property in config.properties)
			properties.Add(property.copy());
	}

	float total { get { return delay + duration; } }

	internal override bool targetGone()
	{
		UnityEngine.Object obj = target as UnityEngine.Object;
		return target is UnityEngine.Object && obj == null;
	}

	void begin()
	{
		begun = true;
		if (!targetGone())
			foreach (GoTweenProperty property in properties)
				property.begin(target);
	}

	void apply()
	{
		if (!begun || targetGone())
			return;
		float progress = duration <= 0f ? 1f : Math.Max(0f, Math.Min(1f, (position - delay) / duration));
		float eased = ease(easeType, progress);
		foreach (GoTweenProperty property in properties)
			property.apply(target, eased, progress);
	}

	internal override float advance(float deltaTime, bool backwards)
	{
		float left;
		if (backwards)
		{
			if (!begun)
				begin();
			position -= deltaTime;
			left = -position;
			if (left >= 0f)
				position = 0f;
		}
		else
		{
			position += deltaTime;
			if (!begun && position >= delay)
				begin();
			left = position - total;
			if (left >= 0f)
				position = total;
		}
		apply();
		return left >= 0f ? left : -1f;
	}

	internal override void reset(bool backwards)
	{
		position = backwards ? total : 0f;
		apply();
		if (!backwards)
			begun = false;
	}

	static float ease(GoEaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
		case GoEaseType.BackIn:
			return t * t * ((s + 1f) * t - s);
		case GoEaseType.BackOut:
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		case GoEaseType.BackInOut:
			float s2 = s * 1.525f;
			t *= 2f;
			if (t < 1f)
				return 0.5f * (t * t * ((s2 + 1f) * t - s2));
			t -= 2f;
			return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
		case GoEaseType.QuadInOut:
			t *= 2f;
			if (t < 1f)
				return 0.5f * t * t;
			t -= 1f;
			return -0.5f * (t * (t - 2f) - 1f);
		case GoEaseType.SineIn:
			return 1f - (float)Math.Cos(t * Math.PI / 2.0);
		case GoEaseType.SineInOut:
			return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
		default:
			return t;
		}
	}
}

/// <summary>Tweens and delays run one after the other; reversed, they run backwards from the end.</summary>
public class GoTweenChain : AbstractGoTween
{
	readonly List<GoTween> items = new List<GoTween>();
	int index; // the item running now

	public GoTweenChain append(AbstractGoTween tween)
	{
		GoTween item = (GoTween)tween;
		item.inChain = true;
		items.Add(item);
		return this;
	}

	public GoTweenChain appendDelay(float delay) { return append(new GoTween(null, delay, new GoTweenConfig())); }

	public GoTweenChain setOnCompleteHandler(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; return this; }

	internal override bool targetGone()
	{
		foreach (GoTween item in items)
			if (item.targetGone())
				return true;
		return false;
	}

	internal override float advance(float deltaTime, bool backwards)
	{
		if (items.Count == 0)
			return deltaTime;
		index = Math.Max(0, Math.Min(items.Count - 1, index));
		while (true)
		{
			GoTween item = items[index];
			deltaTime = item.advance(deltaTime, backwards);
			if (deltaTime < 0f)
				return -1f;
			item.fireComplete();
			if (isDestroyed)
				return -1f;
			int next = backwards ? index - 1 : index + 1;
			if (next < 0 || next >= items.Count)
				return deltaTime;
			index = next;
		}
	}

	internal override void reset(bool backwards)
	{
		// The first item of the run is reset last, so its values are the ones left in place.
		if (backwards)
		{
			for (int i = 0; i < items.Count; i++)
				items[i].reset(true);
			index = items.Count - 1;
		}
		else
		{
			for (int i = items.Count - 1; i >= 0; i--)
				items[i].reset(false);
			index = 0;
		}
	}
}

/// <summary>Fluent settings for a tween.</summary>
public class GoTweenConfig
{
	internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	internal float delay;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> onCompleteHandler;

	GoTweenConfig add(GoTweenProperty.Kind kind, Vector3 vector, Color color, string name, bool isRelative)
	{
		properties.Add(new GoTweenProperty { kind = kind, vector = vector, color = color, name = name, relative = isRelative });
		return this;
	}

	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return add(GoTweenProperty.Kind.Scale, endValue, default(Color), null, isRelative); }
	public GoTweenConfig scale(float endValue, bool isRelative = false) { return scale(new Vector3(endValue, endValue, endValue), isRelative); }
	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return add(GoTweenProperty.Kind.Position, endValue, default(Color), null, isRelative); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return add(GoTweenProperty.Kind.LocalPosition, endValue, default(Color), null, isRelative); }
	public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false) { return add(GoTweenProperty.Kind.Rotation, endValue, default(Color), null, isRelative); }
	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) { return add(GoTweenProperty.Kind.Color, default(Vector3), endValue, propertyName, isRelative); }
	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType) { return add(GoTweenProperty.Kind.Shake, shakeMagnitude, default(Color), null, false); }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; return this; }
}

/// <summary>One tweened value: its end as configured, and its start and end once the tween begins.</summary>
internal class GoTweenProperty
{
	internal enum Kind { Scale, Position, LocalPosition, Rotation, Color, Shake }

	public Kind kind;
	public Vector3 vector;
	public Color color;
	public string name;
	public bool relative;
	Vector3 from, to;
	Color colorFrom, colorTo;

	public GoTweenProperty copy() { return (GoTweenProperty)MemberwiseClone(); }

	public void begin(object target)
	{
		if (kind == Kind.Color)
		{
			colorFrom = getColor(target);
			colorTo = relative ? new Color(colorFrom.r + color.r, colorFrom.g + color.g, colorFrom.b + color.b, colorFrom.a + color.a) : color;
			return;
		}
		from = read((Transform)target);
		to = relative ? new Vector3(from.x + vector.x, from.y + vector.y, from.z + vector.z) : vector;
		if (kind == Kind.Rotation && !relative)
			// Each angle turns the short way round to its end value.
			from = new Vector3(to.x - wrap(to.x - from.x), to.y - wrap(to.y - from.y), to.z - wrap(to.z - from.z));
	}

	public void apply(object target, float eased, float progress)
	{
		if (kind == Kind.Color)
		{
			float u = 1f - eased;
			setColor(target, new Color(colorFrom.r * u + colorTo.r * eased, colorFrom.g * u + colorTo.g * eased,
				colorFrom.b * u + colorTo.b * eased, colorFrom.a * u + colorTo.a * eased));
		}
		else if (kind == Kind.Shake)
		{
			// Random offsets around the start that die away, then the start itself.
			float k = 1f - progress;
			if (k <= 0f)
				write((Transform)target, from);
			else
				write((Transform)target, new Vector3(from.x + shakeOffset(vector.x * k), from.y + shakeOffset(vector.y * k), from.z + shakeOffset(vector.z * k)));
		}
		else
		{
			float u = 1f - eased;
			write((Transform)target, new Vector3(from.x * u + to.x * eased, from.y * u + to.y * eased, from.z * u + to.z * eased));
		}
	}

	static float wrap(float degrees)
	{
		return ((degrees % 360f) + 540f) % 360f - 180f;
	}

	static float shakeOffset(float amount)
	{
		return amount == 0f ? 0f : UnityEngine.Random.Range(-amount, amount);
	}

	Vector3 read(Transform transform)
	{
		switch (kind)
		{
		case Kind.Scale: return transform.localScale;
		case Kind.Position: return transform.position;
		case Kind.Rotation: return transform.localEulerAngles;
		default: return transform.localPosition;
		}
	}

	void write(Transform transform, Vector3 value)
	{
		switch (kind)
		{
		case Kind.Scale: transform.localScale = value; break;
		case Kind.Position: transform.position = value; break;
		case Kind.Rotation: transform.localEulerAngles = value; break;
		default: transform.localPosition = value; break;
		}
	}

	Color getColor(object target)
	{
		System.Reflection.PropertyInfo property = target.GetType().GetProperty(name);
		if (property != null)
			return (Color)property.GetValue(target);
		return (Color)target.GetType().GetField(name).GetValue(target);
	}

	void setColor(object target, Color value)
	{
		System.Reflection.PropertyInfo property = target.GetType().GetProperty(name);
		if (property != null)
			property.SetValue(target, value);
		else
			target.GetType().GetField(name).SetValue(target, value);
	}
}
