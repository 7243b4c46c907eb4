using UnityEngine;
using System.Collections.Generic;

#if UNITY_ANDROID

public class LeaderboardIds
{

	public static Dictionary<string, string> LeaderboardIdMap;

	static LeaderboardIds()
	{
		LeaderboardIdMap = new Dictionary<string, string>();
		
		// Knight
		LeaderboardIdMap.Add("knight_best_distance", "YOUR_KNIGHT_LEADERBOARD_ID");
		
		// Wizard
		LeaderboardIdMap.Add ("wizard_best_distance", "YOUR_WIZARD_LEADERBOARD_ID");
		
		// Archer
		LeaderboardIdMap.Add ("archer_best_distance", "YOUR_ARCHER_LEADERBOARD_ID");
		
		// Beta Testers
		LeaderboardIdMap.Add("knight_best_distance_beta", "YOUR_KNIGHT_LEADERBOARD_ID");
		LeaderboardIdMap.Add ("wizard_best_distance_beta", "YOUR_WIZARD_LEADERBOARD_ID");
		LeaderboardIdMap.Add ("archer_best_distance_beta", "YOUR_ARCHER_LEADERBOARD_ID");
	}
}
#endif
