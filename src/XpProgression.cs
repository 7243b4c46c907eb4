/*
 * Tracks the player's experience points and maps them to levels and to rewards for run distance.
 * Init must run before anything else: it loads the stored XP and builds two static tables, one
 * giving XP per run distance and one giving the cumulative XP for levels 1 to 100, with an
 * optional unlocked object per level. AddXP and SetXpFromLevel change the shared total and save it
 * at once. GetProgress and GetPourcentageOfXpWon take XP as an argument, so they can describe
 * values other than the saved total.
 */
using System;

public class XpProgression
{
	/// <summary>
	/// Sorted from the longest distance down. GetXPWonFromDistance depends on this order, because
	/// it returns the first threshold met.
	/// </summary>
	public static XpProgression.DistanceXP[] DistanceXpTable;

	/// <summary>
	/// Levels rise in order with strictly increasing XP, starting at 0 for level 1.
	/// GetLevelFromXP's backward scan depends on both facts.
	/// </summary>
	private static XpProgression.LevelXP[] LevelXPTable;

	/// <summary>
	/// The only running total; it is loaded in Init and saved after each change.
	/// </summary>
	private static int iCurrentXP;

	public XpProgression()
	{
	}

	public static void Init()
	{
		XpProgression.iCurrentXP = PlayerPrefsStore.GetInt("PREF_PLAYER_XP", 0);
		// Arguments are XP first, then distance. The first entry awards 200 XP at 7000 or more,
		// and the last awards 50 XP from 100.
		XpProgression.DistanceXpTable = new XpProgression.DistanceXP[] { new XpProgression.DistanceXP(200, 7000), new XpProgression.DistanceXP(195, 6000), new XpProgression.DistanceXP(190, 5000), new XpProgression.DistanceXP(185, 4000), new XpProgression.DistanceXP(180, 3500), new XpProgression.DistanceXP(170, 3000), new XpProgression.DistanceXP(160, 2700), new XpProgression.DistanceXP(150, 2400), new XpProgression.DistanceXP(140, 2100), new XpProgression.DistanceXP(130, 1800), new XpProgression.DistanceXP(120, 1500), new XpProgression.DistanceXP(110, 1200), new XpProgression.DistanceXP(100, 900), new XpProgression.DistanceXP(90, 600), new XpProgression.DistanceXP(75, 300), new XpProgression.DistanceXP(50, 100) };
		// Each entry holds the level, the cumulative XP needed to reach it and the object it
		// unlocks, or null. Building the table reads the RunnerSingleton and HeroRegistry
		// instances, for levels 3, 5 and 12.
		XpProgression.LevelXPTable = new XpProgression.LevelXP[] { new XpProgression.LevelXP(1, 0, null), new XpProgression.LevelXP(2, 200, new GameOverHint(GameOverHint.BonusHintId)), new XpProgression.LevelXP(3, 450, SingletonMonoBehaviour<RunnerSingleton>.Instance.HeadStartItem), new XpProgression.LevelXP(4, 810, new GameOverHint(GameOverHint.UnlockKnightHintId)), new XpProgression.LevelXP(5, 1410, HeroRegistry.Instance.KnightData), new XpProgression.LevelXP(6, 2085, new GameOverHint(GameOverHint.QuestsHintId)), new XpProgression.LevelXP(7, 2835, new GameOverHint(GameOverHint.DonjonHintId)), new XpProgression.LevelXP(8, 3660, new GameOverHint(GameOverHint.LeaderboardHintId)), new XpProgression.LevelXP(9, 4560, new GameOverHint(GameOverHint.ShopHintId)), new XpProgression.LevelXP(10, 5535, new GameOverHint(GameOverHint.UnlockArcherHintId)), new XpProgression.LevelXP(11, 6585, new GameOverHint(GameOverHint.GiftsHintId)), new XpProgression.LevelXP(12, 7785, HeroRegistry.Instance.ArcherData), new XpProgression.LevelXP(13, 9135, new GameOverHint(GameOverHint.CompetitionHintId)), new XpProgression.LevelXP(14, 10635, new GameOverHint(GameOverHint.DashHintId)), new XpProgression.LevelXP(15, 12285, new GameOverHint(GameOverHint.GiftsHintId)), new XpProgression.LevelXP(16, 14085, new GameOverHint(GameOverHint.LeaderboardHintId)), new XpProgression.LevelXP(17, 16035, new GameOverHint(GameOverHint.DonjonHintId)), new XpProgression.LevelXP(18, 18135, new GameOverHint(GameOverHint.ShopHintId)), new XpProgression.LevelXP(19, 20385, new GameOverHint(GameOverHint.CompetitionHintId)), new XpProgression.LevelXP(20, 22785, new GameOverHint(GameOverHint.QuestsHintId)), new XpProgression.LevelXP(21, 25335, null), new XpProgression.LevelXP(22, 28035, null), new XpProgression.LevelXP(23, 30885, null), new XpProgression.LevelXP(24, 33885, null), new XpProgression.LevelXP(25, 37035, null), new XpProgression.LevelXP(26, 40335, null), new XpProgression.LevelXP(27, 43785, null), new XpProgression.LevelXP(28, 47385, null), new XpProgression.LevelXP(29, 51135, null), new XpProgression.LevelXP(30, 55035, null), new XpProgression.LevelXP(31, 59085, null), new XpProgression.LevelXP(32, 63285, null), new XpProgression.LevelXP(33, 67635, null), new XpProgression.LevelXP(34, 72135, null), new XpProgression.LevelXP(35, 76785, null), new XpProgression.LevelXP(36, 81585, null), new XpProgression.LevelXP(37, 86535, null), new XpProgression.LevelXP(38, 91635, null), new XpProgression.LevelXP(39, 96885, null), new XpProgression.LevelXP(40, 102285, null), new XpProgression.LevelXP(41, 107835, null), new XpProgression.LevelXP(42, 113535, null), new XpProgression.LevelXP(43, 119385, null), new XpProgression.LevelXP(44, 125385, null), new XpProgression.LevelXP(45, 131535, null), new XpProgression.LevelXP(46, 137835, null), new XpProgression.LevelXP(47, 144285, null), new XpProgression.LevelXP(48, 150885, null), new XpProgression.LevelXP(49, 157635, null), new XpProgression.LevelXP(50, 164535, null), new XpProgression.LevelXP(51, 171585, null), new XpProgression.LevelXP(52, 178935, null), new XpProgression.LevelXP(53, 186585, null), new XpProgression.LevelXP(54, 194535, null), new XpProgression.LevelXP(55, 202785, null), new XpProgression.LevelXP(56, 211335, null), new XpProgression.LevelXP(57, 220185, null), new XpProgression.LevelXP(58, 229335, null), new XpProgression.LevelXP(59, 238785, null), new XpProgression.LevelXP(60, 248535, null), new XpProgression.LevelXP(61, 258585, null), new XpProgression.LevelXP(62, 268935, null), new XpProgression.LevelXP(63, 279585, null), new XpProgression.LevelXP(64, 290535, null), new XpProgression.LevelXP(65, 301785, null), new XpProgression.LevelXP(66, 313335, null), new XpProgression.LevelXP(67, 325185, null), new XpProgression.LevelXP(68, 337335, null), new XpProgression.LevelXP(69, 349785, null), new XpProgression.LevelXP(70, 362535, null), new XpProgression.LevelXP(71, 375585, null), new XpProgression.LevelXP(72, 389085, null), new XpProgression.LevelXP(73, 403035, null), new XpProgression.LevelXP(74, 417435, null), new XpProgression.LevelXP(75, 432285, null), new XpProgression.LevelXP(76, 447585, null), new XpProgression.LevelXP(77, 463335, null), new XpProgression.LevelXP(78, 479535, null), new XpProgression.LevelXP(79, 496185, null), new XpProgression.LevelXP(80, 513285, null), new XpProgression.LevelXP(81, 530835, null), new XpProgression.LevelXP(82, 549135, null), new XpProgression.LevelXP(83, 568185, null), new XpProgression.LevelXP(84, 587985, null), new XpProgression.LevelXP(85, 608535, null), new XpProgression.LevelXP(86, 629835, null), new XpProgression.LevelXP(87, 651885, null), new XpProgression.LevelXP(88, 674685, null), new XpProgression.LevelXP(89, 698235, null), new XpProgression.LevelXP(90, 722535, null), new XpProgression.LevelXP(91, 747885, null), new XpProgression.LevelXP(92, 774285, null), new XpProgression.LevelXP(93, 801735, null), new XpProgression.LevelXP(94, 830235, null), new XpProgression.LevelXP(95, 859785, null), new XpProgression.LevelXP(96, 890385, null), new XpProgression.LevelXP(97, 922035, null), new XpProgression.LevelXP(98, 954735, null), new XpProgression.LevelXP(99, 988485, null), new XpProgression.LevelXP(100, 1138335, null) };
	}

	public static int GetCurrentXP()
	{
		return XpProgression.iCurrentXP;
	}

	public static void AddXP(int iXP)
	{
		// No cap or floor is applied, so a negative argument lowers the total.
		XpProgression.iCurrentXP += iXP;
		PlayerPrefsStore.SetInt("PREF_PLAYER_XP", XpProgression.iCurrentXP);
	}

	public static void SetXpFromLevel(int iLevel)
	{
		// Throws for a level outside 1 to 100 before anything is stored. A valid level sets XP to
		// that level's exact threshold, for example 810 for level 4.
		XpProgression.iCurrentXP = XpProgression.GetXPNeededFromLevel(iLevel);
		PlayerPrefsStore.SetInt("PREF_PLAYER_XP", XpProgression.iCurrentXP);
	}

	public static XpProgression.LevelAndProgression GetProgress(int iCurrentXP)
	{
		// Throws for negative XP, because no level has a threshold below 0.
		int level = XpProgression.GetLevelFromXP(iCurrentXP);
		// The top level has no next level, so progress is reported as full.
		if (level == XpProgression.LevelXPTable[XpProgression.LevelXPTable.Length - 1].level) return new XpProgression.LevelAndProgression(1f, level);
		int levelXP = XpProgression.GetXPNeededFromLevel(level);
		int nextLevelXP = XpProgression.GetXPNeededFromLevel(level + 1);
		// Example: 300 XP is level 2 (200) with level 3 at 450, giving (300 - 200) / (450 - 200) =
		// 0.4. The result is always at least 0 and below 1.
		float progression = (float)(iCurrentXP - levelXP) / (float)(nextLevelXP - levelXP);
		return new XpProgression.LevelAndProgression(progression, level);
	}

	/// <summary>
	/// Gives the won XP as a fraction of the current level's span, with no cap at 1. At 300 XP,
	/// winning 125 gives 125 / 250 = 0.5. At level 100 it gives 0.
	/// </summary>
	public static float GetPourcentageOfXpWon(int iCurrentXP, int iXpWon)
	{
		int level = XpProgression.GetLevelFromXP(iCurrentXP);
		if (level == XpProgression.LevelXPTable[XpProgression.LevelXPTable.Length - 1].level) return 0f;
		int levelXP = XpProgression.GetXPNeededFromLevel(level);
		int nextLevelXP = XpProgression.GetXPNeededFromLevel(level + 1);
		float levelSpan = (float)nextLevelXP - (float)levelXP;
		return (float)iXpWon / levelSpan;
	}

	public static int GetXPWonFromDistance(int iDistance)
	{
		// Example: a distance of 2500 first meets the 2400 threshold, which gives 150 XP.
		foreach (XpProgression.DistanceXP distanceXP in XpProgression.DistanceXpTable)
		{
			if (iDistance >= distanceXP.distance)
			{
				return distanceXP.XP;
			}
		}
		// Distances below the lowest threshold, negatives included, still earn the smallest
		// reward, 50 XP.
		return XpProgression.DistanceXpTable[XpProgression.DistanceXpTable.Length - 1].XP;
	}

	/// <summary>
	/// Linear scan on the level number; any number missing from the table throws.
	/// </summary>
	public static int GetXPNeededFromLevel(int iLevel)
	{
		for (int i = 0; i < XpProgression.LevelXPTable.Length; i++)
		{
			if (XpProgression.LevelXPTable[i].level == iLevel)
			{
				return XpProgression.LevelXPTable[i].XP;
			}
		}
		throw new Exception("level not found");
	}

	private static int GetLevelFromXP(int iCurrentXP)
	{
		// Scans from the highest level down and returns the first level whose threshold is at or
		// below the XP. For 5000 XP, level 10 needs 5535, so the result is level 9 (4560).
		for (int i = XpProgression.LevelXPTable.Length - 1; i >= 0; i--)
		{
			if (XpProgression.LevelXPTable[i].XP <= iCurrentXP)
			{
				return XpProgression.LevelXPTable[i].level;
			}
		}
		throw new Exception("level not found");
	}

	/// <summary>
	/// Returns the stored object, which is null for levels that unlock nothing; an unknown level
	/// throws.
	/// </summary>
	public static object GetUnlockedObjectFromLevel(int iLevel)
	{
		for (int i = 0; i < XpProgression.LevelXPTable.Length; i++)
		{
			if (XpProgression.LevelXPTable[i].level == iLevel)
			{
				return XpProgression.LevelXPTable[i].unlockedObject;
			}
		}
		throw new Exception("level not found");
	}

	/// <summary>
	/// Pairs a minimum run distance with the XP it awards.
	/// </summary>
	public class DistanceXP
	{
		public int distance;

		public int XP;

		public DistanceXP(int iXP, int iDistance)
		{
			this.distance = iDistance;
			this.XP = iXP;
		}
	}

	/// <summary>
	/// One row of the level table: the level, the cumulative XP needed to reach it and an optional
	/// unlock.
	/// </summary>
	private class LevelXP
	{
		public int level;

		public int XP;

		public object unlockedObject;

		public LevelXP(int iLevel, int iXP, object iUnlockedObject)
		{
			this.level = iLevel;
			this.XP = iXP;
			this.unlockedObject = iUnlockedObject;
		}
	}

	/// <summary>
	/// Result of GetProgress: the current level and the fraction of the way to the next one.
	/// </summary>
	public class LevelAndProgression
	{
		public float progression;

		public int level;

		public LevelAndProgression(float iProgression, int iLevel)
		{
			this.progression = iProgression;
			this.level = iLevel;
		}
	}
}
