/*
 * Answers GameServerAdapter calls with challenges built locally instead of contacting a server.
 * The list and score requests run as coroutines on the given MonoBehaviour and wait until the end
 * of the frame before calling the listener, so those callbacks come back asynchronously like a
 * network reply. createChallenge answers synchronously. Each built challenge takes a random run
 * from DonjonManager and sets state, ownership and scores to cover one lobby case. startRun,
 * validateRewardApplied and deleteChallenge do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FakeGameServerAdapter : GameServerAdapter
{
    /// <summary>
    /// Hosts the coroutines, so it must stay active for the delayed listener calls to happen.
    /// </summary>
    private MonoBehaviour _executor;
    public FakeGameServerAdapter(MonoBehaviour executor)
    {
        _executor = executor;
    }

    #region implementation of GameServerAdapter
    public void getChallengeList(GetChallengeListListener listener)
    {
        _executor.StartCoroutine(getChallengeListCoroutine(listener));
    }

    private IEnumerator getChallengeListCoroutine(GetChallengeListListener listener)
    {
        // The reply waits for the end of the frame, so the listener is never called from inside
        // getChallengeList itself.
        yield return new WaitForEndOfFrame();
        // The order of the list follows these calls, not the method names. The four entries are:
        // owner waiting on the guest, guest whose owner already scored, owner still to play, and
        // guest with a previous result.
        List<DonjonChallenge> list = new List<DonjonChallenge>();
        list.Add(secondChallenge());
        list.Add(thirdChallenge());
        list.Add(firstChallenge());
        list.Add(fourthServerResponse());
        listener.onChallengeListSuccess(list);
    }

    private DonjonChallenge firstChallenge()
    {
        // This is an owner challenge that the local player still has to play: the state is waiting
        // on the owner and both scores are 0.
        BrasaTiaPlayer opponent = new BrasaTiaPlayer("Just created", "E", "ee", "serverId");
        DonjonChallenge.RunInfo runInfo = SingletonMonoBehaviour<DonjonManager>.Instance.getRandomChallenge(null);
        // Every built challenge uses the id "123456", so code that looks challenges up by id
        // cannot tell them apart.
        var challenge = new DonjonChallenge("123456", opponent, runInfo, true);
        challenge.state = DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER;

        challenge.isOwner = true;
        challenge.ownerScore = 0;
        challenge.guestScore = 0;
        return challenge;
    }

    private DonjonChallenge secondChallenge()
    {
        // The owner has already played, with a score of 80, and is now waiting on the guest.
        BrasaTiaPlayer opponent = new BrasaTiaPlayer("Waiting", "D", "dd", "serverId");
        DonjonChallenge.RunInfo runInfo = SingletonMonoBehaviour<DonjonManager>.Instance.getRandomChallenge(null);
        var challenge = new DonjonChallenge("123456", opponent, runInfo, true);
        challenge.state = DonjonChallenge.DonjonState.STATUS_WAITING_GUEST_PLAYER;

        challenge.isOwner = true;
        challenge.ownerScore = 80;
        challenge.guestScore = 0;
        return challenge;
    }

    private static DonjonChallenge thirdChallenge()
    {
        // The local player is the guest and the owner has scored 80. This one fills in no
        // previous-challenge summary.
        var opponent = new BrasaTiaPlayer("Answer NO Previous", "C", "cc", "serverId");
        DonjonChallenge.RunInfo runInfo = SingletonMonoBehaviour<DonjonManager>.Instance.getRandomChallenge(null);

        var challenge = new DonjonChallenge("123456", opponent, runInfo, false);

        challenge.state = DonjonChallenge.DonjonState.STATUS_WAITING_GUEST_PLAYER;
        challenge.isOwner = false;

        challenge.ownerScore = 80;
        challenge.guestScore = 0;
        return challenge;
    }

    private static DonjonChallenge fourthServerResponse()
    {
        var opponent = new BrasaTiaPlayer("Answer Previous", "B", "--", "serverId");
        DonjonChallenge.RunInfo runInfo = SingletonMonoBehaviour<DonjonManager>.Instance.getRandomChallenge(null);


        var challenge = new DonjonChallenge("123456", opponent, runInfo, false);
        challenge.state = DonjonChallenge.DonjonState.STATUS_WAITING_GUEST_PLAYER;
        challenge.isOwner = false;
        // Sets the random run's goal to 100, so the owner score of 200 set below is twice the
        // goal.
        challenge.runInfo.goal = 100;
        challenge.ownerScore = 200;
        challenge.guestScore = 0;


        // Writes into the summary object the challenge already holds. A valid summary is what the
        // lobby row checks before showing the previous result.
        challenge.previousChallengeSummary.challengeID = "789456";
        challenge.previousChallengeSummary.gain = 1000;
        challenge.previousChallengeSummary.goal = 200;
        challenge.previousChallengeSummary.ownerProgression = 60;
        challenge.previousChallengeSummary.guestProgression = 55;
        challenge.previousChallengeSummary.missionType = DonjonRun.MissionType.COLLECT_COINS;
        return challenge;
    }

    private static DonjonChallenge secondServerResponse()
    {
        // Called only by createChallenge, as the base of a newly created challenge.
        var opponent = new BrasaTiaPlayer("New Challenge", "A", "aa", "serverId");
        DonjonChallenge.RunInfo runInfo = SingletonMonoBehaviour<DonjonManager>.Instance.getRandomChallenge(null);

        var challenge = new DonjonChallenge("123456", opponent, runInfo, true);
        challenge.state = DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER;

        challenge.isOwner = true;

        challenge.ownerScore = 10;
        challenge.guestScore = 0;
        return challenge;
    }

    public void sendScore(
        RunScore challenge,
        SendScoreListener listener
    )
    {
        _executor.StartCoroutine(sendScoreCoroutine(challenge, listener));
    }

    private IEnumerator sendScoreCoroutine(RunScore runProgress, SendScoreListener listener)
    {
        yield return new WaitForEndOfFrame();
        // Echoes the score back as accepted. Nothing is stored.
        listener.onSendScoreSucces(runProgress);
    }

    public void createChallenge(BrasaTiaPlayer guest, DonjonChallenge.RunInfo runInfo, CreateChallengeListener listener)
    {
        // Ignores guest and runInfo. The result always comes from secondServerResponse with its
        // owner score of 10 reset to 0, and the listener is called before createChallenge returns.
        var challenge = secondServerResponse();
        challenge.isOwner = true;
        challenge.guestScore = 0;
        challenge.ownerScore = 0;
        challenge.state = DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER;
        listener.onCreateChallengeSuccess(challenge);
    }

    public void startRun(DonjonChallenge challenge)
    {
        //do nothing
    }

    public void validateRewardApplied(DonjonChallenge challenge)
    {
        //do nothing
    }
    public void deleteChallenge(DonjonChallenge challenge, BasicRequestListener listener)
    {
        //do nothing, should be used with LocalCacheGameServerAdapter
    }

    /// <summary>
    /// No account is created; this just replies with the fixed list.
    /// </summary>
    public void createServerAccountAndGetChallengeList(GetChallengeListListener listener)
    {
        getChallengeList(listener);
    }

    public void sendNudgeToChallengeOpponent(DonjonChallenge challenge, GetChallengeListListener listener)
    {
        Debug.Log("Sending nudge");
        // The nudge only logs, then replies with the same list. The remote adapter likewise
        // answers a nudge with a lobby response.
        getChallengeList(listener);
    }

    #endregion
}
