using System.Collections.Generic;
using System.Linq;
using brasatia.statistics.mission;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description.predicate;

/// <summary>
/// Picks the next quest from the bundles that may be offered now, through the MissionSelector. A
/// run quest (distance, avoid coins) is allowed only while no active quest is one. Null when
/// nothing is left.
/// </summary>
public class MissionPoolPicker
{
	private readonly MissionSelector _selector;
	private readonly IEnumerable<MissionDescription> _activeMissions;

	public MissionPoolPicker(AccomplishedMissions accomplishedMissions, IEnumerable<MissionDescription> activeMissions)
	{
		_selector = new MissionSelector(accomplishedMissions, activeMissions);
		_activeMissions = activeMissions;
	}

	public MissionDescription pickMission(MissionCatalog catalog, GlobalGameInfoProvider gameInfoProvider)
	{
		IEnumerable<MissionDescription> pool = catalog.getMissionDescriptions().Where(x => MissionBundlePredicate.isOffered(x, gameInfoProvider));
		bool allowRunMission = !_activeMissions.Any(x => x.Type == MissionType.RUN_DISTANCE || x.Type == MissionType.AVOID_COINS);
		return _selector.PickMission(pool, allowRunMission);
	}
}
