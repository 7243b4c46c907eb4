/// <summary>
/// The per-run half of the achievement manager.
/// </summary>
public partial class AchievementManager
{
	/// <summary>
	/// Starts a run's progress again for every achievement still to unlock; those that build up over
	/// several runs keep theirs.
	/// </summary>
	private void resetMissions()
	{
		_lastPlayedMission.resetMissions();
	}
}
