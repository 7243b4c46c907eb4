// Stand-in for HOTween's easing namespace (not HOTween's code): the usual ease curves by name, shared by the HOTween, iTween and NGUI tween stand-ins.
using System;

namespace Holoville.HOTween.Core.Easing
{
	internal static class EaseCurve
	{
		// name like "EaseOutQuad", "easeInOutSine" or "linear" (any casing): returns f(t), f(0) = 0, f(1) = 1.
		public static Func<float, float> Get(string name)
		{
			string n = name.ToLowerInvariant();
			if (!n.StartsWith("ease")) return t => t;
			bool inOut = n.StartsWith("easeinout"), outOnly = !inOut && n.StartsWith("easeout");
			Func<float, float> f = In(n.Substring(inOut ? 9 : outOnly ? 7 : 6));
			if (inOut) return t => t < 0.5f ? f(2f * t) / 2f : 1f - f(2f - 2f * t) / 2f;
			if (outOnly) return t => 1f - f(1f - t);
			return f;
		}

		// The ease-in form of a curve.
		private static Func<float, float> In(string curve)
		{
			switch (curve)
			{
				case "quad": return t => t * t;
				case "cubic": return t => t * t * t;
				case "quart": return t => t * t * t * t;
				case "quint": return t => t * t * t * t * t;
				case "sine": return t => 1f - (float)Math.Cos(t * Math.PI / 2);
				case "expo": return t => t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
				case "circ": return t => 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case "back": return t => t * t * (2.70158f * t - 1.70158f);
				case "elastic": return t => t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
				case "bounce": return t => 1f - BounceOut(1f - t);
				default: return t => t;
			}
		}

		private static float BounceOut(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}

		// Interpolates the value types tweens act on (float, int, double, Vector2/3, Color); t may leave [0, 1].
		public static object Lerp(object a, object b, float t)
		{
			switch (a)
			{
				case float f: return f + ((float)b - f) * t;
				case int i: return (int)Math.Round(i + ((int)b - i) * (double)t);
				case double d: return d + ((double)b - d) * t;
				case UnityEngine.Vector3 v: return v + ((UnityEngine.Vector3)b - v) * t;
				case UnityEngine.Vector2 v: return v + ((UnityEngine.Vector2)b - v) * t;
				case UnityEngine.Color c:
					UnityEngine.Color e = (UnityEngine.Color)b;
					return new UnityEngine.Color(c.r + (e.r - c.r) * t, c.g + (e.g - c.g) * t, c.b + (e.b - c.b) * t, c.a + (e.a - c.a) * t);
				default: return t < 1f ? a : b;
			}
		}

		// a + b for relative tweens.
		public static object Add(object a, object b)
		{
			switch (a)
			{
				case float f: return f + (float)b;
				case int i: return i + (int)b;
				case double d: return d + (double)b;
				case UnityEngine.Vector3 v: return v + (UnityEngine.Vector3)b;
				case UnityEngine.Vector2 v: return v + (UnityEngine.Vector2)b;
				case UnityEngine.Color c: UnityEngine.Color o = (UnityEngine.Color)b; return new UnityEngine.Color(c.r + o.r, c.g + o.g, c.b + o.b, c.a + o.a);
				default: return b;
			}
		}

		// Brings a boxed value to the member's type (e.g. an int end value for a float member).
		public static object As(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
