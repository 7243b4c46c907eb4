/*
 * Sends GameServerAdapter calls to the game server through ServerRequest.DoServerRequest. Each
 * call passes a Hashtable of parameters, including a "key" built by concatenating request fields
 * with build info. Each reply goes to a handler that turns the JsonServerResult into the
 * listener's success or error call and reports failures to ErrorMessageManager. startRun and
 * validateRewardApplied throw, so this adapter must sit behind LocalCacheGameServerAdapter.
 */
using System;
using System.Collections;
using UnityEngine;

public class RemoteGameServerAdapter : GameServerAdapter
{
    private readonly MonoBehaviour _executor;

    public RemoteGameServerAdapter(MonoBehaviour executor)
    {
        _executor = executor;
    }

    #region implementation of GameServerAdapter

    public void getChallengeList(GetChallengeListListener listener)
    {
        // Without a server id no request is sent, and the listener gets error code 10 with an
        // empty message before this method returns.
        if (String.IsNullOrEmpty(GameManager.localPlayer.playerStatic.ServerId))
        {
            Debug.LogError("Your ID is null, we cannot load the lobby");
            listener.onChallengeListError(String.Empty, 10);
            return;
        }

        var query = new Hashtable();
        query.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
        // The key is the server id followed by the version code as text; for example, id "42" with
        // version code 7 gives "427".
        query.Add("key", GameManager.localPlayer.playerStatic.ServerId + BuildInfo.Current.versionCode);
        ServerRequest.DoServerRequest(_executor, "api/get/donjon/lobby", query, x => jsonAnalyser(x, listener));
    }

    /// <summary>
    /// Shared by the lobby fetch, the nudge and account creation; all three replies are parsed as a
    /// LobbyResponse.
    /// </summary>
    private void jsonAnalyser(JsonServerResult iServerResult, GetChallengeListListener listener)
    {
        if (iServerResult.HasError)
        {
            listener.onChallengeListError(iServerResult.ErrorMessage, iServerResult.ErrorCode);
            SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("request failed", iServerResult);
            return;
        }

        LobbyResponse result = LobbyResponse.Parse(iServerResult.RawJson);
        listener.onChallengeListSuccess(result.Challenges);
    }

    public void sendScore(
        RunScore challenge,
        SendScoreListener listener
    )
    {
        var query = new Hashtable();
        query.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
        query.Add("cid", challenge.getChallengeId());
        query.Add("progress", challenge.getLocalPlayerScore());
        // The key concatenates score, bundle identifier and challenge id in that order, with the
        // score first as text.
        query.Add("key", challenge.getLocalPlayerScore() + BuildInfo.Current.bundleIdentifier + challenge.getChallengeId());

        ServerRequest.DoServerRequest(_executor, "api/update/donjon/progress", query, result => jsonHandler(result, challenge, listener));
    }

    private void jsonHandler(JsonServerResult result,
        RunScore challenge,
        SendScoreListener listener)
    {
        if (result.HasError)
        {
            listener.onSendScoreError(result.ErrorMessage);
            SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("Error on send score", result);
            return;
        }

        listener.onSendScoreSucces(challenge);
    }

    public void createChallenge(BrasaTiaPlayer playerInfo, DonjonChallenge.RunInfo runInfo, CreateChallengeListener listener)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("owner", GameManager.localPlayer.playerStatic.ServerId);
        hashtable.Add("gain", runInfo.gain);
        hashtable.Add("goal", runInfo.goal);
        hashtable.Add("speed", runInfo.runnerSpeed);
        hashtable.Add("runner", runInfo.runnerType);
        hashtable.Add("decor", runInfo.decorID);
        hashtable.Add("run", runInfo.runID);
        hashtable.Add("mission", (int)runInfo.missionType);
        // A guest with no server id is sent as a Facebook id plus first and last name; otherwise
        // only the server id is sent as the guest.
        if (String.IsNullOrEmpty(playerInfo.ServerId))
        {
            hashtable.Add("guest", playerInfo.Facebook.FacebookId);
            hashtable.Add("guest_first_name", playerInfo.Facebook.FirstName);
            hashtable.Add("guest_last_name", playerInfo.Facebook.LastName);
        }
        else
        {
            hashtable.Add("guest", playerInfo.ServerId);
        }
        // The key here is decor id, then bundle identifier, then goal.
        hashtable.Add("key", runInfo.decorID + BuildInfo.Current.bundleIdentifier + runInfo.goal);
        ServerRequest.DoServerRequest(_executor, "api/create/donjon/challenge", hashtable, (x) => jsonHandler(x, listener, playerInfo, runInfo));
    }

    public void startRun(DonjonChallenge challenge)
    {
        // Throws every time. LocalCacheGameServerAdapter handles these two calls itself and never
        // forwards them.
        throw new Exception("startRun not implemented on server. RemoteGameServerAdapter must be used with LocalCacheGameServerAdapter");
    }

    public void validateRewardApplied(DonjonChallenge challenge)
    {
        throw new Exception("validateRewardApplied not implemented on server. RemoteGameServerAdapter must be used with LocalCacheGameServerAdapter");
    }

    public void deleteChallenge(DonjonChallenge challenge, BasicRequestListener listener)
    {
        var query = new Hashtable();
        query.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
        query.Add("cid", challenge.challengeId);
        query.Add("key", GameManager.localPlayer.playerStatic.ServerId + BuildInfo.Current.bundleIdentifier + challenge.challengeId);
        ServerRequest.DoServerRequest(_executor, "api/remove/donjon/challenge", query, (x) => deleteChallengeJsonHandler(x, listener));
    }

    public void createServerAccountAndGetChallengeList(GetChallengeListListener listener)
    {
        // The account-creation reply is passed to jsonAnalyser as a lobby response, so the
        // listener gets the challenge list without a second request.
        new AccountCreator(_executor, "api/create/profile/donjon", new GameServerAccountCreatorListenerForDonjon(listener, jsonAnalyser)).CreateAccount();
    }

    /// <summary>
    /// Adapts account-creator callbacks to a challenge-list listener: a failure becomes
    /// onChallengeListError, and a success is parsed by the handler given at construction.
    /// </summary>
    private class GameServerAccountCreatorListenerForDonjon : AccountCreator.GameServerAccountCreatorListener
    {
        private GetChallengeListListener _listener;
        private Action<JsonServerResult, GetChallengeListListener> _jsonHandler;

        public GameServerAccountCreatorListenerForDonjon(GetChallengeListListener listener, Action<JsonServerResult, GetChallengeListListener> jsonHandler)
        {
            _listener = listener;
            _jsonHandler = jsonHandler;
        }

        public void showLoading()
        {
        }

        public void onServerAccountCreationFailed(string message, int errorCode)
        {
            _listener.onChallengeListError(message, errorCode);
        }

        public void onServerAccountCreated(JsonServerResult iServerResult)
        {
            _jsonHandler(iServerResult, _listener);
        }
    }

    public void sendNudgeToChallengeOpponent(DonjonChallenge challenge, GetChallengeListListener listener)
    {
        var hashtable = new Hashtable();
        hashtable.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
        hashtable.Add("cid", challenge.challengeId);
        hashtable.Add("key", GameManager.localPlayer.playerStatic.ServerId + BuildInfo.Current.bundleIdentifier + challenge.challengeId);
        ServerRequest.DoServerRequest(_executor, "api/update/donjon/challenge/nudge", hashtable, x => jsonAnalyser(x, listener));
    }

    #endregion

    /// <summary>
    /// Delete replies have nothing to parse; only the error flag decides which callback runs.
    /// </summary>
    private void deleteChallengeJsonHandler(JsonServerResult result, BasicRequestListener listener)
    {
        if (result.HasError)
        {
            listener.onError(result.ErrorMessage);
            SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("request failed", result);
            return;
        }

        listener.onSuccess();
    }

    private void jsonHandler(JsonServerResult iServerResult, CreateChallengeListener listener, BrasaTiaPlayer playerInfo, DonjonChallenge.RunInfo runInfo)
    {
        if (iServerResult.HasError)
        {
            // Error code 16 is only logged locally and not reported to the back office. Every
            // error still reaches the listener below.
            if (iServerResult.ErrorCode == 16)
            {
                Debug.LogError("Error, challenge must end!");
            }
            else
            {
                Debug.LogError("Error on the request (" + iServerResult.ErrorCode + ") : " + iServerResult.ErrorMessage);
                SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("request failed", iServerResult);
            }
            listener.onCreateChallengeError(iServerResult.ErrorMessage, iServerResult.ErrorCode);
            return;
        }
        // Warning 1004 is not logged; any other warning is logged, but the call still succeeds.
        if (iServerResult.HasWarning && iServerResult.WarningCode != 1004)
        {
            Debug.LogWarning("Warning with code: " + iServerResult.WarningCode);
        }

        // Only the new challenge id is read from the reply; the rest of the challenge is rebuilt
        // from playerInfo and runInfo.
        string id = ChallengeInfo.ParseChallenge(iServerResult.RawJson).ChallengeId;
        var challenge = new DonjonChallenge(id, playerInfo, runInfo, true);
        listener.onCreateChallengeSuccess(challenge);
    }
}
