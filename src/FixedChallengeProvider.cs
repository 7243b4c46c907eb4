/*
 * Provider that hands back the challenge it was built with, calling onSuccess at once and never
 * onError.
 */
using System;

public class FixedChallengeProvider : DonjonChallengeProvider
{
    private DonjonChallenge _challenge;

    public FixedChallengeProvider(DonjonChallenge donjonChallenge)
	{
        this._challenge = donjonChallenge;
	}
    
    public void getChallenge(Action<DonjonChallenge> onSuccess, Action<string, int> onError)
    {
        onSuccess(this._challenge);
    }
}
