/// <summary>
/// Hears the server's answer to a new dungeon challenge.
/// </summary>
public interface CreateChallengeListener
{
	void onCreateChallengeSuccess(DonjonChallenge challenge);
	void onCreateChallengeError(string error, int errorCode);
}
