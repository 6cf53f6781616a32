// Replacement for the iTween tweening library, written from this game's calls: ValueTo, ColorTo, MoveTo,
// Stop and Hash; keys are case-insensitive; delay, pingPong loops, five ease types, and onupdate / oncomplete
// callbacks sent by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these five curves exist, so any other easetype name makes Parse throw, while iTween
	/// itself has many more.
	/// </summary>
	public enum EaseType { linear, easeOutBounce, easeOutQuint, easeOutBack, easeInOutCirc }
	public enum LoopType { none, pingPong }

	enum Kind { Value, Color, Move }

	Kind kind;
	Hashtable args;
	float duration, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool begun, forward = true, stopped;
	Vector3 fromVector, toVector;
	Color fromColor, toColor;
	float fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.ease = args.ContainsKey("easetype") ? Parse<EaseType>(args["easetype"]) : EaseType.linear;
		tween.loop = args.ContainsKey("looptype") ? Parse<LoopType>(args["looptype"]) : LoopType.none;
	}

	static T Parse<T>(object value) { return value is T ? (T)value : (T)Enum.Parse(typeof(T), value.ToString(), true); }

	void Begin()
	{
		begun = true;
		Renderer rend = GetComponent<Renderer>();
		switch (kind)
		{
		case Kind.Value:
			fromValue = Convert.ToSingle(args["from"]);
			toValue = Convert.ToSingle(args["to"]);
			break;
		case Kind.Color:
			fromColor = rend != null ? rend.material.color : Color.white;
			toColor = (Color)args["color"];
			break;
		case Kind.Move:
			fromVector = transform.position;
			toVector = (Vector3)args["position"];
			break;
		}
	}

	void Update()
	{
		if (stopped) return;
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(Ease(forward ? t : 1f - t));
		if (t < 1f) return;
		if (loop == LoopType.pingPong)
		{
			elapsed = 0f;
			forward = !forward;
			return;
		}
		stopped = true;
		Destroy(this);
		Callback("oncomplete", null);
	}

	void Apply(float e)
	{
		switch (kind)
		{
		case Kind.Value:
			Callback("onupdate", fromValue + (toValue - fromValue) * e);
			break;
		case Kind.Color:
			Renderer rend = GetComponent<Renderer>();
			if (rend != null)
			{
				Color c = new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e, fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e);
				rend.material.color = c;
			}
			break;
		case Kind.Move:
			transform.position = fromVector + (toVector - fromVector) * e;
			break;
		}
	}

	void Callback(string key, object value)
	{
		if (!args.ContainsKey(key)) return;
		GameObject target = args[key + "target"] as GameObject ?? gameObject;
		target.SendMessage((string)args[key], value ?? args[key + "params"], SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float p)
	{
		switch (ease)
		{
		case EaseType.easeOutQuint:
			return 1f - (float)Math.Pow(1f - p, 5);
		case EaseType.easeOutBack:
			const float s = 1.70158f;
			p -= 1f;
			return p * p * ((s + 1f) * p + s) + 1f;
		case EaseType.easeInOutCirc:
			return p < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * p * p)) / 2f : ((float)Math.Sqrt(1f - (2f * p - 2f) * (2f * p - 2f)) + 1f) / 2f;
		case EaseType.easeOutBounce:
			if (p < 1f / 2.75f) return 7.5625f * p * p;
			if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
			if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
			p -= 2.625f / 2.75f;
			return 7.5625f * p * p + 0.984375f;
		default:
			return p;
		}
	}
}
