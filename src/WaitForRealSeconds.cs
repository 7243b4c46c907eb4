using UnityEngine;

/// <summary>
/// Waits the given seconds of real time, so it also runs out while the game is paused
/// (Time.timeScale 0).
/// </summary>
public class WaitForRealSeconds : CustomYieldInstruction
{
	private readonly float m_endTime;

	public WaitForRealSeconds(float seconds)
	{
		m_endTime = Time.realtimeSinceStartup + seconds;
	}

	public override bool keepWaiting
	{
		get { return Time.realtimeSinceStartup < m_endTime; }
	}
}
