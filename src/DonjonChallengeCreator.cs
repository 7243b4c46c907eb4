/*
 * Obtains a challenge by asking the game server proxy to create a new one for the stored player
 * and run parameters. Before each request it logs an analytics event. CreatorListener turns the
 * proxy's listener callbacks into the two delegates passed by the caller.
 */
using System;
using brasatia.analytics;

public class DonjonChallengeCreator : DonjonChallengeProvider
{
	private DonjonGameServerProxy _gameServerProxy;

    private BrasaTiaPlayer _playerInfo;
    private DonjonChallenge.RunInfo _runInfo;
	
	public DonjonChallengeCreator(DonjonGameServerProxy donjonGameServerProxy, BrasaTiaPlayer playerInfo, DonjonChallenge.RunInfo runInfo)
	{
		this._gameServerProxy = donjonGameServerProxy;
        this._playerInfo = playerInfo;
        this._runInfo = runInfo;
	}
    
    /// <summary>
    /// Every call sends a new creation request and logs the event again, so a retry through this
    /// provider creates another challenge.
    /// </summary>
    public void getChallenge(Action<DonjonChallenge> onSuccess, Action<string, int> onError)
    {
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CREATE_CHALLENGE, null);
		this._gameServerProxy.createChallenge(this._playerInfo, this._runInfo, new CreatorListener(onSuccess, onError));
    }
	
	/// <summary>
	/// Adapter that forwards each listener callback unchanged to the matching delegate.
	/// </summary>
	private class CreatorListener : CreateChallengeListener
	{
		private readonly Action<DonjonChallenge> _onSuccess;
		private readonly Action<string, int> _onError;
		
		public CreatorListener(Action<DonjonChallenge> onSuccess, Action<string, int> onError)
		{
			this._onSuccess = onSuccess;
			this._onError = onError;
		}
		
		public void onCreateChallengeError(string error, int errorCode)
		{
			this._onError(error, errorCode);
		}
		
		public void onCreateChallengeSuccess(DonjonChallenge challenge)
		{
			this._onSuccess(challenge);
		}
	}
}
