using System.Collections.Generic;

/// <summary>
/// Hears the dungeon lobby: the player's challenges, or the server's error (message and code).
/// </summary>
public interface GetChallengeListListener
{
	void onChallengeListError(string message, int errorCode);
	void onChallengeListSuccess(List<DonjonChallenge> challenges);
}
