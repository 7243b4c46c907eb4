using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The achievements, filled in the scene, each with its game center id. Id and SubId identify an
/// achievement in saves.
/// </summary>
[Serializable]
public class AchievementCatalog
{
	public List<HeroMissionDescription> achievementDescriptions = new List<HeroMissionDescription>();

	public HeroMissionDescription getByKey(int id, int subId)
	{
		return achievementDescriptions.FirstOrDefault(x => x.Id == id && x.SubId == subId);
	}
}
