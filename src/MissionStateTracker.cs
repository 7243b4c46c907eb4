using System.Collections.Generic;
using brasatia.statistics.mission.missions;

/// <summary>
/// Keeps the progressions of the missions still to complete registered with the dispatcher: a
/// mission stops listening once it succeeds or is removed.
/// </summary>
public class MissionStateTracker
{
	private readonly StatisticsEventDispatcher _dispatcher;
	private readonly List<Mission> _missions = new List<Mission>();

	public MissionStateTracker(StatisticsEventDispatcher dispatcher)
	{
		_dispatcher = dispatcher;
	}

	public void Add(Mission mission)
	{
		_missions.Add(mission);
		_dispatcher.addStatisticsEventListener(mission.Progression);
		mission.onMissionSuccess += Remove;
	}

	public void Remove(Mission mission)
	{
		_missions.Remove(mission);
		_dispatcher.removeStatisticsEventListener(mission.Progression);
		mission.onMissionSuccess -= Remove;
	}

	/// <summary>
	/// Resets every tracked mission; each progression decides what a reset clears.
	/// </summary>
	public void resetMissions()
	{
		foreach (Mission mission in _missions)
		{
			mission.reset();
		}
	}
}
