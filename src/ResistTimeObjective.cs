using brasatia.donjon.objectives;
using UnityEngine;

/// <summary>
/// Seconds the runner lasts in a dungeon run (the RESIST_*_TIME missions), in game time from the
/// run's setup to its end.
/// </summary>
public class ResistTimeObjective : DonjonChallengeObjective
{
	private readonly float _startTime = Time.time;

	public float getValue()
	{
		return Time.time - _startTime;
	}
}
