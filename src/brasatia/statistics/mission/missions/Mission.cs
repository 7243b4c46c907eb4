/*
 * Mission contract that pairs a description with a progression, raises onMissionSuccess with a
 * Mission argument, and can be reset.
 */
using System;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.progression;

namespace brasatia.statistics.mission.missions
{
	public interface Mission
	{
		event Action<Mission> onMissionSuccess;

		MissionDescription Description
		{
			get;
		}

		MissionProgression Progression
		{
			get;
		}

		void reset();
	}
}
