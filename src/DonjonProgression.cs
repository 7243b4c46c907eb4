/// <summary>
/// The result of a challenge's previous, finished round (its previousChallengeSummary), seen from
/// the local player's side; both players have played it.
/// </summary>
public class DonjonProgression : DonjonChallengeResult
{
	private readonly DonjonChallenge _challenge;

	private readonly DonjonChallenge.PreviousChallengeSummary _summary;

	public DonjonProgression(DonjonChallenge challenge)
	{
		_challenge = challenge;
		_summary = challenge.previousChallengeSummary;
	}

	public bool hasGuestPlayed()
	{
		return true;
	}

	public bool isSuccessful()
	{
		return getTotalScore() >= _summary.goal;
	}

	/// <summary>
	/// The round's gain on success, otherwise DonjonChallenge.DefaultReward.
	/// </summary>
	public int getRewardAmount()
	{
		return isSuccessful() ? _summary.gain : DonjonChallenge.DefaultReward;
	}

	public BrasaTiaPlayer getOpponentInfo()
	{
		return _challenge.opponentInfo;
	}

	public int getLocalScore()
	{
		return _challenge.isOwner ? _summary.ownerProgression : _summary.guestProgression;
	}

	public int getOpponentScore()
	{
		return _challenge.isOwner ? _summary.guestProgression : _summary.ownerProgression;
	}

	public int getTotalScore()
	{
		return _summary.ownerProgression + _summary.guestProgression;
	}

	public int getGoal()
	{
		return _summary.goal;
	}

	public DonjonRun.MissionType getMissionType()
	{
		return _summary.missionType;
	}
}
