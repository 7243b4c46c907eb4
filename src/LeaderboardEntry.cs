/// <summary>
/// Holds one player's leaderboard figures: a vanity string, score, level, highscore and three medal
/// counts. The parameterless constructor sets every number to int.MinValue and the vanity to empty.
/// Because of that, in LocalPlayer.CompareTo an unfilled entry comes after any player with a higher
/// score. The other constructor stores its arguments as given. ToString prints all seven fields for
/// logs.
/// </summary>
public class LeaderboardEntry
{
	private string mVanity;

	private int mScore;

	private int mLevel;

	private int mHighscore;

	private int mMedalGoldCount;

	private int mMedalSilverCount;

	private int mMedalBronzeCount;

	public string Vanity
	{
		get
		{
			return mVanity;
		}
		set
		{
			mVanity = value;
		}
	}

	public int Score
	{
		get
		{
			return mScore;
		}
		set
		{
			mScore = value;
		}
	}

	public int Level
	{
		get
		{
			return mLevel;
		}
		set
		{
			mLevel = value;
		}
	}

	public int Highscore
	{
		get
		{
			return mHighscore;
		}
		set
		{
			mHighscore = value;
		}
	}

	public int MedalGoldCount
	{
		get
		{
			return mMedalGoldCount;
		}
		set
		{
			mMedalGoldCount = value;
		}
	}

	public int MedalSilverCount
	{
		get
		{
			return mMedalSilverCount;
		}
		set
		{
			mMedalSilverCount = value;
		}
	}

	public int MedalBronzeCount
	{
		get
		{
			return mMedalBronzeCount;
		}
		set
		{
			mMedalBronzeCount = value;
		}
	}

	public LeaderboardEntry()
	{
		Vanity = string.Empty;
		Score = int.MinValue;
		Level = int.MinValue;
		Highscore = int.MinValue;
		MedalGoldCount = int.MinValue;
		MedalSilverCount = int.MinValue;
		MedalBronzeCount = int.MinValue;
	}

	public LeaderboardEntry(string vanity, int score, int level, int highscore, int medalGoldCount, int medalSilverCount, int medalBronzeCount)
	{
		Vanity = vanity;
		Score = score;
		Level = level;
		Highscore = highscore;
		MedalGoldCount = medalGoldCount;
		MedalSilverCount = medalSilverCount;
		MedalBronzeCount = medalBronzeCount;
	}

	public override string ToString()
	{
		return string.Format("[LeaderboardEntry: vanity={0}, score={1}, level={2}, highscore={3}, medalGold={4}, medalSilver={5}, medalBronze={6}]", Vanity, Score, Level, Highscore, MedalGoldCount, MedalSilverCount, MedalBronzeCount);
	}
}
