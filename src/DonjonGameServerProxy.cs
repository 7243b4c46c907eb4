using UnityEngine;

/// <summary>
/// Proxy class for handling all communication between the server and the client
/// </summary>
[AddComponentMenu("BrasaTia/Donjon/Donjon Challenge Proxy")]
public class DonjonGameServerProxy : SingletonMonoBehaviour<DonjonGameServerProxy>
{
    private GameServerAdapter _gameServerAdapter;

    /// <summary>
    /// Sends the score for whichever side the state is waiting on, read when the adapter asks for
    /// it; complete or deleted challenges throw.
    /// </summary>
    private class ChallengeRunScore : RunScore
    {
        private DonjonChallenge _challenge;
        public ChallengeRunScore(DonjonChallenge challenge)
        {
            this._challenge = challenge;
        }
        
        public string getChallengeId()
        {
            return this._challenge.challengeId;
        }
        
        public int getLocalPlayerScore()
        {
            return this._challenge.getScore();
        }
    }

    private Transform transformUIDonjonChallenge;

    /*******
    * Unity default methods
    *****/
    public void Start()
    {
        // Requests go through a local cache layered over the remote adapter. No call may be made
        // before Start has run, since _gameServerAdapter is null until then.
        GameServerAdapter remoteGSAdapter = new RemoteGameServerAdapter(this);
        _gameServerAdapter = new LocalCacheGameServerAdapter(remoteGSAdapter);
    }

    /*******
    * Proxy methods
    *****/
    /// <summary>
    /// Called when the challenge list needs to be fetched from the server
    /// </summary>
    /// <param name="listener">Get challenge list listener.</param>
    public void getChallengeList(GetChallengeListListener listener)
    {
		_gameServerAdapter.getChallengeList(listener);
    }

    /// <summary>
    /// Called when a challenge score needs to be send
    /// </summary>
    /// <param name="listener">Send score listener.</param>
    public void sendScore(DonjonChallenge challenge, SendScoreListener listener)
    {
		_gameServerAdapter.sendScore(new ChallengeRunScore(challenge), listener);
    }

    /// <summary> Called when a local challenge card needs to be created on the server
    /// </summary>
    public void createChallenge(BrasaTiaPlayer guest, DonjonChallenge.RunInfo runInfo, CreateChallengeListener listener)
    {
        _gameServerAdapter.createChallenge(guest, runInfo, listener);
    }

    public void startRun(DonjonChallenge challenge)
    {
        _gameServerAdapter.startRun(challenge);
    }
    
    public void validateRewardApplied(DonjonChallenge challenge)
    {
        _gameServerAdapter.validateRewardApplied(challenge);
    }

    /// <summary> Called when a challenge has to be deleted, can be either by the owner or the guest
    /// </summary>
    /// <param name="challenge">Challenge to delete.</param>
    public void delete(DonjonChallenge challenge, BasicRequestListener listener)
    {
		_gameServerAdapter.deleteChallenge(challenge, listener);
    }

    /// <summary>
    /// Called when a player doesn't have his server account created yet but needs to retrieve the challenge list
    /// </summary>
    public void createServerAccountAndGetChallengeList(GetChallengeListListener listener)
    {
		_gameServerAdapter.createServerAccountAndGetChallengeList(listener);
    }

    //Sends a nudge notification to the challenge opponent
    public void sendNudgeToChallengeOpponent(DonjonChallenge challenge, GetChallengeListListener listener)
    {
        _gameServerAdapter.sendNudgeToChallengeOpponent(challenge, listener);
    }
}
