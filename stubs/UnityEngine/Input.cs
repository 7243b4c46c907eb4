// Stand-in for UnityEngine's Input (not Unity's code): one touch (also mouse button 0) and keys, fed by the Host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static bool s_Want, s_Touching;              // the host holds a finger down; a touch exists this frame
		static Vector2 s_Pos, s_FramePos, s_Delta;
		static TouchPhase s_Phase;
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

		static Input() { Reset(); }
		internal static void Reset()
		{
			s_Want = s_Touching = false; s_Pending.Clear(); s_Down.Clear(); s_Up.Clear();
			s_Pos = s_FramePos = new Vector2(Screen.width / 2f, Screen.height / 2f); s_Delta = Vector2.zero;
		}
		internal static void Press(Vector2 position) { s_Want = true; s_Pos = position; }
		internal static void Release() { s_Want = false; }
		internal static void Key(KeyCode key) { s_Pending.Add(key); }

		// At the start of each frame: Began, then Moved/Stationary while held, Ended on the frame after release.
		internal static void NextFrame()
		{
			bool down = s_Touching && s_Phase != TouchPhase.Ended;
			s_Delta = s_Pos - s_FramePos; s_FramePos = s_Pos;
			if (s_Want) { s_Touching = true; s_Phase = !down ? TouchPhase.Began : s_Delta.SqrMagnitude() > 0 ? TouchPhase.Moved : TouchPhase.Stationary; }
			else if (down) s_Phase = TouchPhase.Ended;
			else s_Touching = false;
			s_Up.Clear(); s_Up.UnionWith(s_Down);
			s_Down.Clear(); s_Down.UnionWith(s_Pending); s_Pending.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		/// <summary>
		/// This stub holds a key only during the frame after Host.Key, unlike Unity, where GetKey
		/// stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static int touchCount { get { return s_Touching ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			// The index is ignored in this stub, unlike Unity, which throws for an index out of
			// range; fingerId is always 0 and tapCount always 1.
			return new Touch { position = s_FramePos, deltaPosition = s_Delta, deltaTime = Time.deltaTime, tapCount = 1, phase = s_Phase };
		}
		public static Touch[] touches { get { return s_Touching ? new[] { GetTouch(0) } : new Touch[0]; } }

		public static Vector3 mousePosition { get { return s_FramePos; } }
		/// <summary>
		/// Only button 0 ever reads as pressed in this stub, unlike Unity, which also reports
		/// buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Touching && s_Phase != TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touching && s_Phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Touching && s_Phase == TouchPhase.Ended; }
	}
}
