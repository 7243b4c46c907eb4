/*
 * ScriptableObject asset that groups debug toggles for gameplay, unlocks, platform services and
 * logging. Every flag defaults to false and superFastFactor defaults to 3. Nothing here reads the
 * values, so their effect depends entirely on the code that consults them.
 */
using UnityEngine;

public class GameDebugParameters : ScriptableObject
{
	public bool isDecorWidthSmall;

	public bool isRunnerInvincible;

	public bool isEntityManagerEnabled;

	public bool areBossEnabled;

	public bool isUsingConsumable;

	public bool areObjectsUnlocked;

	public bool isGameCenterEnabled;

	public bool areAchievementsEnabled;

	public bool areHeroesUnlocked;

	public bool printWebRequests;

	public bool superFastMode;

	public bool shouldDieFast;

	public bool skipTutos;

	public float superFastFactor = 3f;

	public bool followRunnerInSceneView;

	public bool noPauseMode;
}
