/// <summary>
/// A dungeon run's result to send: which challenge, and the local player's score in it.
/// </summary>
public interface RunScore
{
	string getChallengeId();
	int getLocalPlayerScore();
}
