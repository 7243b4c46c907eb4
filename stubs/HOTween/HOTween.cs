// Stand-in for HOTween 1.x (not HOTween's code): tweens a named property or field of any object by reflection, in sequences or alone, driven each frame by a hidden "HOTween" object.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}

namespace Holoville.HOTween.Core.Easing { }

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic, EaseInBack, EaseOutBack, EaseInOutBack,
		EaseInBounce, EaseOutBounce, EaseInOutBounce
	}

	// TimeScaleIndependentUpdate runs on real time; the others on scaled time, once a frame.
	public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

	public interface IHOTweenComponent
	{
		float duration { get; }
		float position { get; }
	}

	public class TweenEvent
	{
		internal TweenEvent(IHOTweenComponent p_tween, object[] p_parms) { tween = p_tween; parms = p_parms; }
		public IHOTweenComponent tween { get; private set; }
		public object[] parms { get; private set; }
	}

	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenDelegate.TweenCallback onComplete;
		internal bool killed, inSequence; // killed: ended or killed (completed tweens are killed, as HOTween's default)
		internal float elapsed;
		public float duration { get; internal set; }
		// time played so far, delay excluded, 0..duration
		public float position { get; internal set; }

		// Starts (or resumes) playing on its own; a member of a sequence is played by its sequence.
		public void Play()
		{
			// This stub has no paused state, so Play only puts the tween back in the running list,
			// and a second call changes nothing; in HOTween, Play also resumes a paused tween.
			if (!killed && !inSequence) HOTween.Add(this);
		}

		// Advances by dt seconds; true once complete (or killed).
		internal abstract bool Advance(float dt);
		internal virtual float totalDuration { get { return duration; } }
	}

	public class Tweener : ABSTweenComponent
	{
		private class Prop { public string name; public object end, start; public bool relative; public Action<object> set; public Func<object> get; }
		private readonly object target;
		private readonly List<Prop> props = new List<Prop>();
		private readonly Func<float, float> ease;
		private readonly TweenDelegate.TweenCallbackWParms onUpdate;
		private readonly object[] onUpdateParms;
		private float delay;
		private bool started;

		internal Tweener(object p_target, float p_duration, TweenParms p_parms, bool p_isFrom)
		{
			target = p_target; duration = p_duration; delay = p_parms.delay; updateType = p_parms.updateType;
			ease = EaseCurve.Get(p_parms.ease.ToString()); onComplete = p_parms.onComplete;
			onUpdate = p_parms.onUpdate; onUpdateParms = p_parms.onUpdateParms;
			foreach (TweenParms.PropValue pv in p_parms.props) props.Add(Bind(pv));
			if (!p_isFrom) return;
			// From: the current value is the end; the given one (or current + given) is set now as the start.
			started = true;
			foreach (Prop p in props)
			{
				p.start = p.relative ? EaseCurve.Add(p.get(), p.end) : p.end;
				p.end = p.get();
				p.set(p.start);
			}
		}

		private Prop Bind(TweenParms.PropValue pv)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			Prop p = new Prop { name = pv.name, relative = pv.relative };
			PropertyInfo pi = target.GetType().GetProperty(pv.name, flags);
			FieldInfo fi = pi == null ? target.GetType().GetField(pv.name, flags) : null;
			if (pi == null && fi == null) throw new ArgumentException("HOTween: no public property or field " + pv.name + " on " + target.GetType());
			Type type = pi != null ? pi.PropertyType : fi.FieldType;
			p.end = EaseCurve.As(pv.value, type);
			p.get = () => pi != null ? pi.GetValue(target) : fi.GetValue(target);
			p.set = v => { if (pi != null) pi.SetValue(target, v); else fi.SetValue(target, v); };
			return p;
		}

		internal override float totalDuration { get { return delay + duration; } }

		internal override bool Advance(float dt)
		{
			if (killed) return true;
			// A destroyed Unity object ends its tweens silently.
			if (target is UnityEngine.Object uo && uo == null) { killed = true; return true; }
			elapsed += dt;
			if (elapsed < delay) return false;
			if (!started)
			{
				started = true;
				foreach (Prop p in props)
				{
					p.start = p.get();
					if (p.relative) p.end = EaseCurve.Add(p.start, p.end);
				}
			}
			position = Math.Min(elapsed - delay, duration);
			float t = duration > 0f ? position / duration : 1f;
			float e = t >= 1f ? 1f : ease(t);
			foreach (Prop p in props) p.set(EaseCurve.Lerp(p.start, p.end, e));
			if (onUpdate != null) onUpdate(new TweenEvent(this, onUpdateParms));
			if (t < 1f) return false;
			killed = true;
			if (onComplete != null) onComplete();
			return true;
		}
	}

	public class Sequence : ABSTweenComponent
	{
		private class Item { public float time, fed; public ABSTweenComponent tween; public TweenDelegate.TweenCallback callback; public bool done; }
		private readonly List<Item> items = new List<Item>();

		public Sequence(SequenceParms p_parms)
		{
			onComplete = p_parms.onComplete; updateType = p_parms.updateType;
		}

		// Adds at the end; returns the new duration.
		public float Append(IHOTweenComponent p_twMember)
		{
			Insert(duration, p_twMember);
			return duration;
		}

		public float AppendCallback(TweenDelegate.TweenCallback p_callback)
		{
			items.Add(new Item { time = duration, callback = p_callback });
			return duration;
		}

		public float AppendInterval(float p_duration)
		{
			duration += p_duration;
			return duration;
		}

		public void Insert(float p_time, IHOTweenComponent p_twMember)
		{
			ABSTweenComponent tween = (ABSTweenComponent)p_twMember;
			HOTween.Remove(tween);
			tween.inSequence = true;
			items.Add(new Item { time = p_time, tween = tween });
			duration = Math.Max(duration, p_time + tween.totalDuration);
		}

		internal override bool Advance(float dt)
		{
			if (killed) return true;
			elapsed += dt;
			position = Math.Min(elapsed, duration);
			foreach (Item item in items.ToArray())
			{
				if (item.done || elapsed < item.time) continue;
				if (item.callback != null) { item.done = true; item.callback(); continue; }
				float local = elapsed - item.time;
				item.done = item.tween.Advance(local - item.fed);
				item.fed = local;
			}
			if (elapsed < duration || items.Exists(i => !i.done)) return false;
			killed = true;
			if (onComplete != null) onComplete();
			return true;
		}
	}

	public class TweenParms
	{
		internal class PropValue { public string name; public object value; public bool relative; }
		internal readonly List<PropValue> props = new List<PropValue>();
		internal float delay;
		internal EaseType ease = EaseType.EaseOutQuad;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onUpdate;
		internal object[] onUpdateParms;

		public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropValue { name = p_propName, value = p_endVal, relative = p_isRelative });
			return this;
		}
		public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
		public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
		public TweenParms UpdateType(UpdateType p_updateType) { updateType = p_updateType; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onUpdate = p_function; onUpdateParms = p_funcParms; return this;
		}
	}

	public class SequenceParms
	{
		internal TweenDelegate.TweenCallback onComplete;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
	}

	public static class HOTween
	{
		private static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
		private static Driver driver;

		// Starts playing at once, from the values the target holds when its delay ends.
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms) { return Start(new Tweener(p_target, p_duration, p_parms, false)); }
		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal) { return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal)); }
		// Jumps to the given values now and tweens back to the current ones.
		public static Tweener From(object p_target, float p_duration, TweenParms p_parms) { return Start(new Tweener(p_target, p_duration, p_parms, true)); }
		public static Tweener From(object p_target, float p_duration, string p_propName, object p_fromVal) { return From(p_target, p_duration, new TweenParms().Prop(p_propName, p_fromVal)); }

		public static int Kill(Tweener p_tweener) { return KillOne(p_tweener); }
		public static int Kill(Sequence p_sequence) { return KillOne(p_sequence); }

		private static int KillOne(ABSTweenComponent c)
		{
			if (c == null || c.killed) return 0;
			c.killed = true;
			Remove(c);
			return 1;
		}

		private static Tweener Start(Tweener t) { Add(t); return t; }

		internal static void Add(ABSTweenComponent c)
		{
			if (!running.Contains(c)) running.Add(c);
			if (driver == null)
			{
				UnityEngine.GameObject go = new UnityEngine.GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<Driver>();
			}
		}

		internal static void Remove(ABSTweenComponent c) { running.Remove(c); }

		internal static void Step(float scaledDt, float realDt)
		{
			foreach (ABSTweenComponent c in running.ToArray())
				if (running.Contains(c) && c.Advance(c.updateType == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate ? realDt : scaledDt))
					running.Remove(c);
		}

		// Advances every playing tween once a frame: scaled time, or real time for TimeScaleIndependentUpdate.
		internal class Driver : UnityEngine.MonoBehaviour
		{
			private float last = -1f;
			/// <summary>
			/// Every tween advances in this Update, whatever its update type, unlike HOTween, which
			/// steps LateUpdate and FixedUpdate tweens in those Unity callbacks.
			/// </summary>
			private void Update()
			{
				float now = UnityEngine.Time.realtimeSinceStartup;
				float real = last < 0f ? UnityEngine.Time.deltaTime : now - last;
				last = now;
				Step(UnityEngine.Time.deltaTime, real);
			}
		}
	}
}
