using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The quest pool, filled in the scene. Id and SubId identify a mission in saves.
/// </summary>
[Serializable]
public class MissionCatalog
{
	public List<MissionDescription> missionDescriptions = new List<MissionDescription>();

	public IEnumerable<MissionDescription> getMissionDescriptions()
	{
		return missionDescriptions;
	}

	/// <summary>
	/// Null when no mission has this key (e.g. a saved mission the pool no longer holds).
	/// </summary>
	public MissionDescription getByKey(int id, int subId)
	{
		return missionDescriptions.FirstOrDefault(x => x.Id == id && x.SubId == subId);
	}
}
