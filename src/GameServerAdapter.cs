/// <summary>
/// The dungeon side of the game server (lobby, challenges, run progress); DonjonGameServerProxy
/// holds a cached remote one.
/// </summary>
public interface GameServerAdapter
{
	void getChallengeList(GetChallengeListListener listener);
	void sendScore(RunScore challenge, SendScoreListener listener);
	void createChallenge(BrasaTiaPlayer guest, DonjonChallenge.RunInfo runInfo, CreateChallengeListener listener);
	void startRun(DonjonChallenge challenge);
	void validateRewardApplied(DonjonChallenge challenge);
	void deleteChallenge(DonjonChallenge challenge, BasicRequestListener listener);
	void createServerAccountAndGetChallengeList(GetChallengeListListener listener);
	void sendNudgeToChallengeOpponent(DonjonChallenge challenge, GetChallengeListListener listener);
}
