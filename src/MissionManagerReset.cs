/// <summary>
/// The per-run half of the mission manager.
/// </summary>
public partial class MissionManager
{
	/// <summary>
	/// Starts a run's progress again for every quest still to complete; quests that build up over
	/// several runs keep theirs.
	/// </summary>
	private void resetMissions()
	{
		_lastPlayedMission.resetMissions();
	}
}
