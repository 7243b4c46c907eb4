/*
 * Builds the settings for a randomly chosen dungeon run. getRandomChallenge picks a run index by
 * difficulty weight, avoiding an immediate repeat. It then draws a decor, a mission difficulty
 * from the run's list and a mission from that difficulty, copying their values into a new RunInfo.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DonjonManager : SingletonMonoBehaviour<DonjonManager>
{
	public DonjonRun[] runArray;
	[SerializeField]private int _easyRunsProbability = 70;
	[SerializeField]private int _mediumRunsProbability = 25;
	[SerializeField]private int _hardRunsProbability = 5;

	public DonjonManager() {}

	/// <summary>
	/// previousRun may be null, which findChallenge treats as having no run to avoid.
	/// </summary>
	public DonjonChallenge.RunInfo getRandomChallenge(DonjonChallenge.RunInfo previousRun)
	{
		int runID = findChallenge(previousRun);
		DonjonRun donjonRun = runArray[runID];
		
		DonjonChallenge.RunInfo runInfo = new DonjonChallenge.RunInfo();
        // Random.Range with int bounds excludes the upper bound, so every Decor index can be
        // drawn.
        runInfo.decorID = UnityEngine.Random.Range(0, Enum.GetValues(typeof(DonjonRun.Decor)).Length);

		runInfo.runID = runID;
		runInfo.missionType =  donjonRun.missionType;
		runInfo.runnerSpeed = donjonRun.speed;
		runInfo.runnerType =  (int)donjonRun.runner;

		DonjonRun.MissionDifficulty missionDifficulty = getRandomMissionDifficulty(donjonRun.missionDifficultyList);
		DonjonRun.Mission mission = getRandomMission(missionDifficulty);
		
		runInfo.gain = mission.gain;
		runInfo.goal = mission.goal;
		
		return runInfo;
	}

	/// <summary>
	/// Each run's difficulty indexes the weight array, so it must be 0, 1 or 2. Example: runs of
	/// difficulty 0, 1, 2 with weights 70, 25, 5 give total 100; rand 80 passes index 0 (70) and
	/// stops at index 1 (95); if the previous run was 1, index 2 is returned.
	/// </summary>
	private int findChallenge(DonjonChallenge.RunInfo previousRun)
	{
		if (runArray.Length == 1) {
			return 0;
		}
		int previousRunId = previousRun == null ? -1 : previousRun.runID;

		int[] probabilities = new int[]{ _easyRunsProbability, _mediumRunsProbability, _hardRunsProbability };
		int total = 0;
		foreach (DonjonRun run in runArray)
			total += probabilities[run.difficulty];
		float rand = UnityEngine.Random.value * total;
		int index = 0;
		int accu = probabilities[runArray[index].difficulty];
		while( accu < rand ) {
			index ++;
			accu += probabilities[runArray[index].difficulty];
		}
		if (index == previousRunId) {
			index = (index + 1) % runArray.Length;
		}
		return index;
	}

	/// <summary>
	/// Probabilities are read as percentages; if they add up to less than the drawn value the loop
	/// ends and the exception is thrown.
	/// </summary>
	private DonjonRun.Mission getRandomMission(DonjonRun.MissionDifficulty missionDifficulty)
	{
		float rand = UnityEngine.Random.value * 100;
		for (int i = 0; i < missionDifficulty.missionList.Count; ++i) {
			DonjonRun.Mission mission = missionDifficulty.missionList[i];
			rand -= mission.probability;
			if (rand <= 0) {
				return mission;
			}
		}
		throw new Exception("Should not happen");
	}

	/// <summary>
	/// Same percentage walk as getRandomMission, over the run's mission difficulties.
	/// </summary>
	private DonjonRun.MissionDifficulty getRandomMissionDifficulty(List<DonjonRun.MissionDifficulty> missionDifficultyList)
	{
		float rand = UnityEngine.Random.value * 100;
		for (int i = 0; i < missionDifficultyList.Count; ++i) {
			DonjonRun.MissionDifficulty missionDifficulty = missionDifficultyList[i];
			rand -= missionDifficulty.probability;
			if (rand <= 0) {
				return missionDifficulty;
			}
		}
		throw new Exception("Should not happen");
	}

	public DonjonRun getDonjonRun(DonjonChallenge donjonChallenge)
	{
		return runArray[donjonChallenge.runInfo.runID];
	}
}
