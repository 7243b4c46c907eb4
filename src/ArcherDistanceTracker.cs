using brasatia.statistics.core;

internal class ArcherDistanceTracker
{
	private int currentDistanceGlided;

	public ArcherDistanceTracker()
	{
	}

	/// <summary>
	/// On each state change, records the distance covered so far. On entering hover, first reports
	/// the distance gained since the last change.
	/// </summary>
	public void OnArcherStateChanged(ArcherManager.ArcherState state)
	{
		if (state == ArcherManager.ArcherState.STATE_HOVER)
		{
			int num = CoveredDistanceComputer.Distance - currentDistanceGlided;
			// Only positive gains are sent; a reset or unchanged distance sends nothing.
			if (num > 0)
			{
				StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.ARCHER_DELTA_DISTANCE_GLIDED, num);
			}
		}
		currentDistanceGlided = CoveredDistanceComputer.Distance;
	}
}
