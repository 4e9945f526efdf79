// Stand-in for the iTween plug-in (the copy that takes Action<object> callbacks): one iTween component per tween on its target, stepped by Update with Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each tween call adds one iTween component to its target and records it in a shared static list.
/// Update counts down the delay, reads the start and end of a move or scale on its first step after
/// that, then eases by runningTime over time until Complete lands on the end value and loops or
/// disposes. Unlike the real iTween, onupdate and oncomplete are Action&lt;object&gt; delegates
/// called directly rather than method names sent as messages, and only five ease types exist.
/// </summary>
public class iTween : MonoBehaviour {

	public enum EaseType {
		easeInCubic,
		easeOutCubic,
		easeOutExpo,
		easeOutBack,
		linear
	}

	public enum LoopType {
		none,
		loop,
		pingPong
	}

	enum TweenType { Value, Move, Scale }

	TweenType type;
	EaseType easeType;
	LoopType loopType;
	float time;
	float delay;
	bool isLocal;
	Action<object> onUpdate;
	Action<object> onComplete;

	// value tween
	float fromValue, toValue;
	// move / scale tween: the target is read when the tween starts (after its delay)
	Hashtable args;
	bool started;
	Vector3 fromVector, toVector;

	float runningTime;
	bool reverse;
	bool stopped;

	// the running tweens, so Stop(go) finds every tween on an object
	static List<iTween> tweens = new List<iTween>();
	GameObject target;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) {
			table.Add(args[i], args[i + 1]);
		}
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		args = CleanArgs(args);
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to")) {
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		iTween tween = Launch(target, args, TweenType.Value, EaseType.linear);
		// Only float from and to values are read here, while the real iTween's ValueTo also tweens
		// Vector2, Vector3, Color and Rect values.
		tween.fromValue = (float)args["from"];
		tween.toValue = (float)args["to"];
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, CleanArgs(args), TweenType.Move, EaseType.easeOutExpo);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, CleanArgs(args), TweenType.Scale, EaseType.easeOutExpo);
	}

	// Sets the scale at once and tweens back to the scale the object had.
	public static void ScaleFrom(GameObject target, Hashtable args) {
		args = CleanArgs(args);
		Vector3 original = target.transform.localScale;
		target.transform.localScale = TargetVector(args, original, "scale");
		args["scale"] = original;
		Launch(target, args, TweenType.Scale, EaseType.easeOutExpo);
	}

	// Cancels every tween on the object at once: no further onupdate / oncomplete.
	public static void Stop(GameObject target) {
		if (target == null) {
			return;
		}
		foreach (iTween tween in tweens.ToArray()) {
			if (ReferenceEquals(tween.target, target)) {
				tween.Dispose();
			}
		}
	}

	static iTween Launch(GameObject target, Hashtable args, TweenType type, EaseType defaultEase) {
		iTween tween = target.AddComponent<iTween>();
		tween.target = target;
		tweens.Add(tween);
		tween.type = type;
		tween.args = args;
		tween.time = args.Contains("time") ? (float)args["time"] : 1f;
		tween.delay = args.Contains("delay") ? (float)args["delay"] : 0f;
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : defaultEase;
		tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.onUpdate = args["onupdate"] as Action<object>;
		tween.onComplete = args["oncomplete"] as Action<object>;
		return tween;
	}

	// Lower-cases the keys and turns int / double values into float, as iTween does.
	static Hashtable CleanArgs(Hashtable args) {
		Hashtable cleaned = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args) {
			object value = item.Value;
			if (value is int || value is double || value is long || value is short) {
				value = Convert.ToSingle(value);
			}
			cleaned[item.Key.ToString().ToLowerInvariant()] = value;
		}
		return cleaned;
	}

	static Vector3 TargetVector(Hashtable args, Vector3 current, string key) {
		Vector3 v = current;
		if (args.Contains(key)) {
			v = (Vector3)args[key];
		}
		if (args.Contains("x")) {
			v.x = (float)args["x"];
		}
		if (args.Contains("y")) {
			v.y = (float)args["y"];
		}
		if (args.Contains("z")) {
			v.z = (float)args["z"];
		}
		return v;
	}

	void Update() {
		if (stopped) {
			return;
		}
		if (delay > 0) {
			delay -= Time.deltaTime;
			if (delay > 0) {
				return;
			}
		}
		if (!started) {
			started = true;
			if (type == TweenType.Move) {
				fromVector = isLocal ? transform.localPosition : transform.position;
				toVector = TargetVector(args, fromVector, "position");
			} else if (type == TweenType.Scale) {
				fromVector = transform.localScale;
				toVector = TargetVector(args, fromVector, "scale");
			}
		}
		runningTime += Time.deltaTime;
		if (time <= 0 || runningTime >= time) {
			Complete();
			return;
		}
		float percentage = runningTime / time;
		Apply(reverse ? 1f - percentage : percentage);
	}

	void Apply(float percentage) {
		switch (type) {
		case TweenType.Value:
			float value = Ease(fromValue, toValue, percentage);
			if (onUpdate != null) {
				onUpdate(value);
			}
			break;
		case TweenType.Move:
			Vector3 position = EaseVector(percentage);
			if (isLocal) {
				transform.localPosition = position;
			} else {
				transform.position = position;
			}
			break;
		case TweenType.Scale:
			transform.localScale = EaseVector(percentage);
			break;
		}
	}

	// Lands exactly on the end of the cycle, then loops or disposes before oncomplete.
	void Complete() {
		float end = reverse ? 0f : 1f;
		switch (type) {
		case TweenType.Value:
			if (onUpdate != null) {
				onUpdate(end == 1f ? toValue : fromValue);
			}
			break;
		case TweenType.Move:
			Vector3 position = end == 1f ? toVector : fromVector;
			if (isLocal) {
				transform.localPosition = position;
			} else {
				transform.position = position;
			}
			break;
		case TweenType.Scale:
			transform.localScale = end == 1f ? toVector : fromVector;
			break;
		}
		if (stopped) {
			return;
		}
		if (loopType == LoopType.none) {
			Dispose();
		} else {
			runningTime = 0;
			if (loopType == LoopType.pingPong) {
				reverse = !reverse;
			}
		}
		if (onComplete != null) {
			onComplete(null);
		}
	}

	void Dispose() {
		stopped = true;
		tweens.Remove(this);
		Destroy(this);
	}

	void OnDestroy() {
		stopped = true;
		tweens.Remove(this);
	}

	Vector3 EaseVector(float t) {
		return new Vector3(Ease(fromVector.x, toVector.x, t), Ease(fromVector.y, toVector.y, t), Ease(fromVector.z, toVector.z, t));
	}

	float Ease(float start, float end, float t) {
		float change = end - start;
		switch (easeType) {
		case EaseType.easeInCubic:
			return change * t * t * t + start;
		case EaseType.easeOutCubic:
			t -= 1;
			return change * (t * t * t + 1) + start;
		case EaseType.easeOutExpo:
			return change * (-Mathf.Pow(2, -10 * t) + 1) + start;
		case EaseType.easeOutBack:
			const float s = 1.70158f;
			t -= 1;
			return change * (t * t * ((s + 1) * t + s) + 1) + start;
		default:
			return start + change * t;
		}
	}
}
