/*
 * Combines a player's identity and leaderboard figures and defines their leaderboard order. A flag
 * marks the device's own player, who counts as identified even without a server id.
 */
using System;

public class LocalPlayer : IComparable<LocalPlayer>
{
	private bool isMe;

	private BrasaTiaPlayer mBrasaTiaPlayer;

	private LeaderboardEntry mLeaderboardEntry;

	public BrasaTiaPlayer Player
	{
		get
		{
			return mBrasaTiaPlayer;
		}
		set
		{
			mBrasaTiaPlayer = value;
		}
	}

	public LeaderboardEntry Stats
	{
		get
		{
			return mLeaderboardEntry;
		}
		set
		{
			mLeaderboardEntry = value;
		}
	}

	public LocalPlayer(bool isLocalPlayer)
		: this(isLocalPlayer, new BrasaTiaPlayer(), new LeaderboardEntry())
	{
	}

	public LocalPlayer(bool isLocalPlayer, BrasaTiaPlayer brasaTiaPlayer, LeaderboardEntry leaderboardEntry)
	{
		isMe = isLocalPlayer;
		Player = brasaTiaPlayer;
		Stats = leaderboardEntry;
	}

	public bool IsIdentified()
	{
		return IsLocal() || !string.IsNullOrEmpty(Player.ServerId);
	}

	public bool IsLocal()
	{
		return isMe;
	}

	/// <summary>
	/// Highest score comes first. Two zero scores go by higher level, so 0/3 beats 0/1. Equal score
	/// and level go by first name. Equal nonzero scores with different levels compare equal.
	/// </summary>
	public int CompareTo(LocalPlayer other)
	{
		if (Stats.Score == 0 && Stats.Score == other.Stats.Score)
		{
			return -Stats.Level.CompareTo(other.Stats.Level);
		}
		if (Stats.Score == other.Stats.Score && Stats.Level == other.Stats.Level)
		{
			return Player.Facebook.FirstName.CompareTo(other.Player.Facebook.FirstName);
		}
		return -Stats.Score.CompareTo(other.Stats.Score);
	}

	public override string ToString()
	{
		return string.Format("[LocalPlayer]\n{0}\n{1}", Player, Stats);
	}
}
