using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions;

/// <summary>
/// The missions in play, in the order they were added. It relays each mission's success, and tells
/// of missions added and removed; the events may have no handler.
/// </summary>
public class ActiveMissions<T> : IEnumerable<T> where T : Mission
{
	private readonly List<T> _missions = new List<T>();

	public event Action<T> onMissionAdded = delegate { };
	public event Action<T> onMissionRemoved = delegate { };
	public event Action<T> onMissionSuccess = delegate { };

	public int Count
	{
		get { return _missions.Count; }
	}

	public void addMission(T mission)
	{
		_missions.Add(mission);
		mission.onMissionSuccess += handleMissionSuccess;
		onMissionAdded(mission);
	}

	public void removeMission(Mission mission)
	{
		T removed = (T) mission;
		_missions.Remove(removed);
		removed.onMissionSuccess -= handleMissionSuccess;
		onMissionRemoved(removed);
	}

	private void handleMissionSuccess(Mission mission)
	{
		onMissionSuccess((T) mission);
	}

	/// <summary>
	/// A live view: it follows later additions and removals.
	/// </summary>
	public IEnumerable<MissionDescription> getMissionDescriptionEnumerable()
	{
		return _missions.Select(x => x.Description);
	}

	public bool hasMissionOfType(MissionType missionType)
	{
		return _missions.Any(x => x.Description.Type == missionType);
	}

	public IEnumerable<T> getMissionsOfType(MissionType missionType)
	{
		return _missions.Where(x => x.Description.Type == missionType);
	}

	/// <summary>
	/// Null (the default) when there is no mission at this index.
	/// </summary>
	public T getMission(int index)
	{
		return index < _missions.Count ? _missions[index] : default(T);
	}

	public IEnumerator<T> GetEnumerator()
	{
		return _missions.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
