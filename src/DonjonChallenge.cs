/*
 * Holds one challenge's server state, both players' scores and the run parameters, and answers
 * questions about them for the result and summary screens. Local-versus-opponent accessors choose
 * a side from isOwner. getScore and updateScore choose a side from state, so they follow whose
 * turn it is. Success compares the sum of both scores with runInfo.goal, and the reward is the
 * run's gain on success and DefaultReward otherwise.
 */
using System;

/// <summary>
/// One challenge between an owner and a guest. Which side the local player is comes from
/// isOwner, true meaning owner.
/// </summary>
public class DonjonChallenge : DonjonChallengeResult
{
    /// <summary>
    /// Plain record of an earlier challenge; isValid is true only when challengeID is neither null
    /// nor empty, so a freshly built summary is invalid.
    /// </summary>
    public class PreviousChallengeSummary
    {
        public string challengeID = string.Empty;
		public int gain = 0;
		public int ownerProgression = 0;
		public int guestProgression = 0;
		public int goal = 0;
		public DonjonRun.MissionType missionType;

		public bool isValid()
		{
			return !string.IsNullOrEmpty (this.challengeID);
		}
    }
    
    /// <summary>
    /// Coins granted when the combined score misses the goal.
    /// </summary>
    public const int DefaultReward = 10;

    public string challengeId;

    public DonjonState state;
    public int ownerScore;
    public int guestScore;
    public int victories;
    public TimeSpan elapsedTime;
    public bool isOwner = false;
    public BrasaTiaPlayer opponentInfo;
    public RunInfo runInfo;
    public PreviousChallengeSummary previousChallengeSummary = new PreviousChallengeSummary();

    /// <summary>
    /// Chains to the full constructor with an empty id, fresh player and run records, and the guest
    /// side.
    /// </summary>
    public DonjonChallenge() : this(string.Empty, new BrasaTiaPlayer(), new RunInfo(), false)
    {
    }

    public DonjonChallenge(string challengeId, BrasaTiaPlayer opponentInfo, RunInfo runInfo, bool isOwner)
    {
        this.challengeId = challengeId;
        this.opponentInfo = opponentInfo;
        this.runInfo = runInfo;

        this.isOwner = isOwner;
    }

    public override string ToString()
    {
        return string.Format("[DonjonChallenge: challengeId: {0}, state: {1}, ownerScore: {2}, guestScore: {3}, elapsedTime: {4}, isOwner:{5}]\n{6}\n{7}",
            challengeId, state, ownerScore, guestScore, elapsedTime, isOwner, opponentInfo, runInfo);
    }

    public int getGuestScore()
    {
        return this.guestScore;
    }

    public int getTotalScore()
    {
        return this.ownerScore + this.guestScore;
    }

    public bool hasGuestPlayed()
    {
        return (state == DonjonState.STATUS_WAITING_GUEST_PLAYER);
    }

    public DonjonRun.MissionType getMissionType()
    {
        return this.runInfo.missionType;
    }

    public int getGoal()
    {
        return this.runInfo.goal;
    }

    public int getLocalScore()
    {
        // With isOwner true, ownerScore 40 and guestScore 25, this returns 40 and getOpponentScore
        // returns 25; with isOwner false they swap.
        return (this.isOwner) ? this.ownerScore : this.guestScore;
    }

    public int getOpponentScore()
    {
        return (this.isOwner) ? this.guestScore : this.ownerScore;
    }

    /// <summary>
    /// Writes to the side whose turn the state names; the cast drops the fraction toward zero (12.9
    /// becomes 12), and deleted, complete or no-execution states throw.
    /// </summary>
    public void updateScore(float scorePlayer)
    {
        if (state == DonjonState.STATUS_WAITING_OWNER_PLAYER)
        {
            ownerScore = (int)scorePlayer;
        }
        else if (state == DonjonState.STATUS_WAITING_GUEST_PLAYER)
        {
            guestScore = (int)scorePlayer;
        }
        else
        {
            throw new System.Exception("unknown state for update " + state);
        }
    }

    /// <summary>
    /// Same state-to-side mapping as updateScore, so a score written there reads back here while
    /// the state is unchanged; other states throw.
    /// </summary>
    public int getScore()
    {
        if (state == DonjonState.STATUS_WAITING_OWNER_PLAYER)
        {
            return this.ownerScore;
        }
        else if (state == DonjonState.STATUS_WAITING_GUEST_PLAYER)
        {
            return this.guestScore;
        }
        else
        {
            throw new System.Exception("Invalid state : " + state);
        }
    }

    public BrasaTiaPlayer getOpponentInfo()
    {
        return this.opponentInfo;
    }

    /// <summary>
    /// Owner 40 plus guest 25 is 65, which meets a goal of 60, so getRewardAmount returns
    /// runInfo.gain; a total of 50 would return DefaultReward, 10.
    /// </summary>
    public bool isSuccessful()
    {
        return this.getTotalScore() >= this.runInfo.goal;
    }

    public int getRewardAmount()
    {
        return (isSuccessful()) ? this.runInfo.gain : DefaultReward;
    }

    public int getOwnerScore()
    {
        return this.ownerScore;
    }

    public bool isDeleted()
    {
        return state == DonjonState.STATUS_DELETE_BY_OWNER || state == DonjonState.STATUS_DELETE_BY_GUEST;
    }

    /// <summary>
    /// Numeric values are fixed explicitly, so reordering members does not change them.
    /// </summary>
    public enum DonjonState
    {
        STATUS_WAITING_OWNER_PLAYER = 0,
        STATUS_WAITING_GUEST_PLAYER = 1,
        STATUS_DELETE_BY_GUEST = 2,
        STATUS_DELETE_BY_OWNER = 3,
        STATUS_COMPLETE = 4,
        // Not in the states the server is known to send; the lobby sorts it with completed ones.
        STATUS_NO_EXECUTION = 5
    }

    /// <summary>
    /// Run parameters shared by both players; goal is compared with the combined score and gain is
    /// the success reward.
    /// </summary>
    public class RunInfo
    {
        public int gain;
        public int decorID;
        public int runID;
        public DonjonRun.MissionType missionType;
        public int goal;
        public int runnerSpeed;
        public int runnerType;

        public override string ToString()
        {

            return string.Format("[RunInfo: gain: {0}, decorID: {1}, runID: {2}, missionType: {3}, goal: {4}, runnerSpeed: {5}, runnerType: {6}]",
                        gain, decorID, runID, missionType, goal, runnerSpeed, runnerType);
        }
    }

}
