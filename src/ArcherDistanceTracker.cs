/*
 * On each archer state change, samples the total covered distance. When the new state is hover,
 * the growth since the previous change is sent as a glided-distance statistic if it is positive.
 */
using brasatia.statistics.core;

internal class ArcherDistanceTracker
{
	private int currentDistanceGlided;

	public ArcherDistanceTracker()
	{
	}

	public void OnArcherStateChanged(ArcherManager.ArcherState state)
	{
		if (state == ArcherManager.ArcherState.STATE_HOVER)
		{
			int glidedSinceLast = CoveredDistanceComputer.Distance - currentDistanceGlided;
			if (glidedSinceLast > 0)
			{
				StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.ARCHER_DELTA_DISTANCE_GLIDED, glidedSinceLast);
			}
		}
		currentDistanceGlided = CoveredDistanceComputer.Distance;
	}
}
