using System;

/// <summary>
/// Hands the summary screen its challenge, at once or after a server request; errors come with
/// the server's code.
/// </summary>
public interface DonjonChallengeProvider
{
	void getChallenge(Action<DonjonChallenge> onSuccess, Action<string, int> onError);
}
