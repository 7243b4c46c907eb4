// Stand-in for iTween (not iTween's code): ValueTo/ScaleTo tween on an added component over scaled time, callbacks sent by name to the target; MoveUpdate eases a position toward a goal.
using System;
using System.Collections;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
		easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic
	}

	public enum LoopType { none, loop, pingPong }

	// Keys are matched in any casing ("easetype" / "easeType").
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// Tweens "from" to "to" (float, Vector2/3 or Color), sending "onupdate" the current value each frame.
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	// Tweens the local scale to "scale".
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	// Called every frame: moves the position part of the way toward "position", reaching it in about "time" seconds; no callbacks.
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		Vector3 goal = (Vector3)args["position"];
		Transform t = target.transform;
		float k = time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
		t.position = t.position + (goal - t.position) * k;
	}

	// Ends every tween on the target, with no more callbacks.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	private static void Launch(GameObject target, Hashtable args, bool scale)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.scale = scale;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.ease = EaseCurve.Get(args.ContainsKey("easetype") ? args["easetype"].ToString() : "easeOutExpo");
		tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
	}

	private Hashtable args;
	private bool scale, started, stopped, backward;
	private float time, elapsed;
	private Func<float, float> ease;
	private LoopType loop;
	private object from, to;

	private void Update()
	{
		if (stopped) return;
		if (!started)
		{
			started = true;
			from = scale ? transform.localScale : args["from"];
			to = scale ? args["scale"] : EaseCurve.As(args["to"], from.GetType());
			Send("onstart", null);
		}
		elapsed += Time.deltaTime;
		bool end = elapsed >= time;
		if (end && loop != LoopType.none)
		{
			elapsed = time > 0f ? elapsed % time : 0f;
			if (loop == LoopType.pingPong) backward = !backward;
			end = false;
		}
		float t = end || time <= 0f ? 1f : elapsed / time;
		object value = EaseCurve.Lerp(from, to, ease(backward ? 1f - t : t));
		if (scale) transform.localScale = (Vector3)value;
		else Send("onupdate", value);
		if (!end) return;
		stopped = true;
		Destroy(this);
		Send("oncomplete", null);
	}

	private void Send(string key, object value)
	{
		if (!args.ContainsKey(key)) return;
		if (value == null) gameObject.SendMessage((string)args[key], SendMessageOptions.DontRequireReceiver);
		else gameObject.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}
}
