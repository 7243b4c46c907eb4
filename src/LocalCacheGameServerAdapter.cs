/*
 * Wraps another GameServerAdapter and keeps two lists in PlayerPrefs: the local score for each
 * challenge not yet confirmed by the server, and the ids of previous-challenge rewards already
 * applied. A score is cached before it is forwarded and is removed only when the delegate reports
 * success; the constructor resends every cached score. Challenge lists pass through
 * PreviousRunCleaner, which blanks any summary whose reward id was already validated. startRun and
 * validateRewardApplied are handled here and never reach the delegate.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalCacheGameServerAdapter : GameServerAdapter
{
    /// <summary>
    /// Both lists are stored as "|"-joined strings under these keys.
    /// </summary>
    private const string KEY_PREF_DONJON_RUN = "PREF_DONJON_RUN_PROGRESS";
    private const string KEY_PREF_VALIDATED_REWARDS = "VALIDATED_REWARDS";
    private GameServerAdapter _delegate;

    //cache challenge ID + score to send to the server
    private List<LocalRunScore> _progress = new List<LocalRunScore>();
    private List<string> _validatedRewards = new List<string>();

    public LocalCacheGameServerAdapter(GameServerAdapter @delegate)
    {
        _delegate = @delegate;
        // Loading must come first so the resend below sees the scores saved earlier.
        loadFromPreferences();
        sendOldCacheScore();
    }

    private void sendOldCacheScore()
    {
        // Each resend ignores its result, but a success still removes the entry through
        // CacheScoreSenderListener.
        foreach (LocalRunScore progress in _progress)
        {
            sendScoreToDelegate(progress, new NullSendScoreListener());
        }
    }

    #region implementation of GameServerAdapter
    public void getChallengeList(GetChallengeListListener listener)
    {
        _delegate.getChallengeList(new PreviousRunCleaner(this, listener));
    }

    public void sendScore(RunScore challenge, SendScoreListener listener)
    {
        //add to cache
        var localProgress = _progress.Find(x => x.getChallengeId() == challenge.getChallengeId());
        // If an entry with this id exists, the first match takes the new score; otherwise a new
        // entry is added.
        if (localProgress == null)
        {
            _progress.Add(new LocalRunScore(challenge.getChallengeId(), challenge.getLocalPlayerScore()));
        }
        else
        {
            localProgress.SetScore(challenge.getLocalPlayerScore());
        }
        // Saved before sending, so a score whose request fails stays on disk and is resent when
        // the adapter is next constructed.
        saveOnPreferences();
        sendScoreToDelegate(challenge, listener);
    }


    private void sendScoreToDelegate(RunScore challenge, SendScoreListener listener)
    {
        // The wrapping listener clears the cache entry on success before passing the result on.
        _delegate.sendScore(challenge, new CacheScoreSenderListener(this, listener));
    }

    public void createChallenge(BrasaTiaPlayer guest, DonjonChallenge.RunInfo runInfo, CreateChallengeListener listener)
    {
        _delegate.createChallenge(guest, runInfo, listener);
    }

    public void startRun(DonjonChallenge challenge)
    {
        //reset progress locally
        _progress.Add(new LocalRunScore(challenge.challengeId, 0));
        saveOnPreferences();
    }

    public void validateRewardApplied(DonjonChallenge challenge)
    {
        // Stores the previous challenge's id, not the current one, because that is the id
        // removeValidRewards compares against.
        _validatedRewards.Add(challenge.previousChallengeSummary.challengeID);
        saveOnPreferences();
    }

    public void deleteChallenge(DonjonChallenge challenge, BasicRequestListener listener)
    {
        _delegate.deleteChallenge(challenge, listener);
    }

    public void createServerAccountAndGetChallengeList(GetChallengeListListener listener)
    {
        _delegate.createServerAccountAndGetChallengeList(new PreviousRunCleaner(this, listener));
    }

    public void sendNudgeToChallengeOpponent(DonjonChallenge challenge, GetChallengeListListener listener)
    {
        _delegate.sendNudgeToChallengeOpponent(challenge, new PreviousRunCleaner(this, listener));
    }

    #endregion

    private void removeForIdScoreCache(RunScore challenge)
    {
        // Removes every entry with this id, including extra ones added by startRun.
        _progress.RemoveAll(x => x.getChallengeId() == challenge.getChallengeId());
        saveOnPreferences();
    }

    private void removeValidRewards(List<DonjonChallenge> challenges)
    {
        foreach (var challenge in challenges)
        {
            // Challenges with no summary, or an invalid one, have nothing to clean.
            if (challenge.previousChallengeSummary == null || !challenge.previousChallengeSummary.isValid())
            {
                continue;
            }
            if (_validatedRewards.Contains(challenge.previousChallengeSummary.challengeID))
            {
                // The summary is replaced with a new object rather than null, so code that reads
                // previousChallengeSummary without a null check, like the lobby row's answer
                // button, still gets an object.
                challenge.previousChallengeSummary = new DonjonChallenge.PreviousChallengeSummary();
            }
        }
    }

    #region save/load
    private void saveOnPreferences()
    {
        // Both lists are rewritten in full on every change, then PlayerPrefs.Save is called.
        joinAndSaveValidatedRewards();
        joinAndSave();
        PlayerPrefs.Save();
    }

    private void loadFromPreferences()
    {
        loadAndSplitValidatedRewards();
        loadAndSplit();
    }

    private void joinAndSaveValidatedRewards()
    {
        var joiner = new Joiner("|");
        string save = joiner.join(_validatedRewards);
        PlayerPrefsStore.SetString(KEY_PREF_VALIDATED_REWARDS, save);
    }

    private void loadAndSplitValidatedRewards()
    {
        // The splitter pattern "\\|" must keep matching the joiner's "|", or saved lists will not
        // load back. A missing key gives null, which is passed to the splitter as is.
        var splitter = new StringSplitter("\\|");
        var save = PlayerPrefsStore.GetString(KEY_PREF_VALIDATED_REWARDS, null);
        IEnumerable<string> progresses = splitter.split(save, x => x);
        _validatedRewards.AddRange(progresses);
    }

    private void joinAndSave()
    {
        var joiner = new Joiner("|");
        string save = joiner.join(_progress);
        PlayerPrefsStore.SetString(KEY_PREF_DONJON_RUN, save);
    }

    private void loadAndSplit()
    {
        var splitter = new StringSplitter("\\|");
        var save = PlayerPrefsStore.GetString(KEY_PREF_DONJON_RUN, null);
        IEnumerable<LocalRunScore> progresses = splitter.split(
            save,
            x => LocalRunScore.Parse(x)
            );

        _progress.AddRange(progresses);
    }
    #endregion

    /// <summary>
    /// Wraps the caller's listener so a confirmed score leaves the cache. On error the entry stays
    /// and is resent at the next construction.
    /// </summary>
    private class CacheScoreSenderListener : SendScoreListener
    {
        private LocalCacheGameServerAdapter _cacheGameServerAdapter;
        private SendScoreListener _delegate;

        public CacheScoreSenderListener(LocalCacheGameServerAdapter cacheGameServerAdapter, SendScoreListener @delegate)
        {
            _cacheGameServerAdapter = cacheGameServerAdapter;
            _delegate = @delegate;
        }

        public void onSendScoreSucces(RunScore challenge)
        {
            _cacheGameServerAdapter.removeForIdScoreCache(challenge);
            _delegate.onSendScoreSucces(challenge);
        }

        public void onSendScoreError(string error)
        {
            Debug.LogError("Unable to send score : " + error);
            _delegate.onSendScoreError(error);
        }
    }

    /// <summary>
    /// Wraps list listeners so every challenge list, whether from a fetch, account creation or a
    /// nudge, is filtered against validated rewards before the caller sees it. Errors pass straight
    /// through.
    /// </summary>
    private class PreviousRunCleaner : GetChallengeListListener
    {
        private LocalCacheGameServerAdapter _cacheGameServerAdapter;
        private GetChallengeListListener _delegate;

        public PreviousRunCleaner(LocalCacheGameServerAdapter cacheGameServerAdapter, GetChallengeListListener @delegate)
        {
            _cacheGameServerAdapter = cacheGameServerAdapter;
            _delegate = @delegate;
        }

        public void onChallengeListError(string message, int errorCode)
        {
            _delegate.onChallengeListError(message, errorCode);
        }

        public void onChallengeListSuccess(List<DonjonChallenge> challenges)
        {
            _cacheGameServerAdapter.removeValidRewards(challenges);
            _delegate.onChallengeListSuccess(challenges);
        }
    }
}

/// <summary>
/// Ignores both outcomes. It is used for the startup resend, where no caller is waiting.
/// </summary>
public class NullSendScoreListener : SendScoreListener
{
    public void onSendScoreSucces(RunScore challenge)
    {
    }

    public void onSendScoreError(string error)
    {
    }
}

public class LocalRunScore : RunScore
{
    private string _challengeId;
    private int _score;
    public LocalRunScore(string challengeId, int score)
    {
        _challengeId = challengeId;
        _score = score;
    }

    public void SetScore(int score)
    {
        _score = score;
    }

    public override string ToString()
    {
        // Ids must not contain ',' or '|', since Parse splits on the comma and the saved list is
        // split on '|'.
        return _challengeId + "," + _score;
    }

    public static LocalRunScore Parse(string text)
    {

        // "abc,80" gives id "abc" and score 80. Text after a second comma is ignored.
        string[] allText = text.Split(',');
        string id = allText[0];
        int score = int.Parse(allText[1]);
        return new LocalRunScore(id, score);
    }

    public string getChallengeId()
    {
        return _challengeId;
    }

    public int getLocalPlayerScore()
    {
        return _score;
    }
}
