/// <summary>
/// A challenge's outcome as the progression and reward screens read it.
/// </summary>
public interface DonjonChallengeResult
{
	bool hasGuestPlayed();
	bool isSuccessful();
	int getRewardAmount();
	BrasaTiaPlayer getOpponentInfo();
	int getLocalScore();
	int getOpponentScore();
	int getTotalScore();
	int getGoal();
	DonjonRun.MissionType getMissionType();
}
