// Stand-in for UnityEngine's yield instructions, Coroutine and AsyncOperation (not Unity's code).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	// Waits in scaled time (Time.time).
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// The coroutine resumes once keepWaiting is false (checked each frame after Update).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal object m_Wait;     // what it yielded last
		internal int m_Frame;       // the frame it yielded in
		internal double m_Until;    // for WaitForSeconds: the scaled time to resume at
		internal bool m_Done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
