/*
 * Mission scope: a single run or progress across multiple runs.
 */
namespace brasatia.statistics.mission.common
{
	public enum MissionScope
	{
		SINGLE_RUN,
		MULTIPLE_RUNS
	}
}
