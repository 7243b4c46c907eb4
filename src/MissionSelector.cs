/*
 * Chooses the next mission from a pool, in pool order. PickMission first looks for a strictly
 * allowed mission, then falls back to any mission that is neither running nor accomplished, and
 * returns null when none is left.
 */
using System.Collections.Generic;
using System.Linq;

using brasatia.statistics.mission.common;

public class MissionSelector
{
	private const int HISTORY_SIZE = 2;

	private AccomplishedMissions accomplishedMissions;
	private IEnumerable<MissionDescription> activeMissions;

	public MissionSelector()
	{
	}

	public MissionSelector(AccomplishedMissions accomplishedMissions, IEnumerable<MissionDescription> activeMissions)
	{
		this.accomplishedMissions = accomplishedMissions;
		this.activeMissions = activeMissions;
	}

	private MissionDescription findAnyMission(IEnumerable<MissionDescription> missions)
	{
		foreach (var mission in missions)
		{
			if ( !activeMissions.Contains(mission) && !accomplishedMissions.hasAlreadyAccomplisheMission(mission) )
			{
				return mission;
			}
		}

		return null;
	}

	public MissionDescription FindAllowedMission(IEnumerable<MissionDescription> missions, bool allowRunMission)
	{
		foreach (var mission in missions)
		{
			if ( isAllowed(mission, allowRunMission) )
			{
				return mission;
			}
		}

		return null;
	}

	private bool isAllowed(MissionDescription mission, bool allowRunMission)
	{
		if ( activeMissions.Contains(mission) || accomplishedMissions.hasAlreadyAccomplisheMission(mission) )
		{
			return false;
		}

		// Rejects a mission whose type matches either of the two most recent history entries,
		// index 0 and 1.
		for (var i = 0; i < HISTORY_SIZE; i++)
		{
			if ( mission.Type == accomplishedMissions.getHistoryItem(i).Type )
			{
				return false;
			}
		}

		// Example: with allowRunMission false, a RUN_DISTANCE or AVOID_COINS mission is rejected,
		// while every other type that got this far passes.
		return allowRunMission || !isRunMission(mission.Type);
	}

	private bool isRunMission(MissionType type)
	{
		return type == MissionType.RUN_DISTANCE || type == MissionType.AVOID_COINS;
	}

	public MissionDescription PickMission(IEnumerable<MissionDescription> missionPool, bool allowRunMission)
	{
		var mission = FindAllowedMission(missionPool, allowRunMission);

		if ( mission == null )
		{
			// The fallback ignores the history and the run-mission restriction.
			mission = findAnyMission(missionPool);
		}

		return mission;
	}
}
