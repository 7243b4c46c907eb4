/*
 * Starts the game session. Awake sets debug options, initialises the progression, reward and badge
 * subsystems, loads the shared local player from saved preferences, and routes finished in-app
 * purchases to it. Start then ends any loading animation still on screen.
 */
using UnityEngine;
using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.statistics.core;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
	// --- STATIC VALUES ---

	public static readonly Player localPlayer = new Player();

	public static Transform Runner;
	public static RunCamera CameraFollow;

	public override void Awake()
	{
		base.Awake();

		BuildInfo mA = BuildInfo.Current;
		if (mA.versionType == BuildInfo.VersionType.INTERNAL) {
			SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.printWebRequests = true;
		}

		// Ignore if unwanted
		SingletonMonoBehaviour<AchievementManager>.Instance.enabled = SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areAchievementsEnabled;

		XpProgression.Init();
		MGameOverTournamentEnd.Init();
		PendingRewards.Init();
		localPlayer.load();
		BadgeCounter.Init(this);

		Runner = SingletonMonoBehaviour<RunnerSingleton>.Instance.transform;
		CameraFollow = Camera.main.GetComponent<RunCamera>();

		InAppManager manager = SingletonMonoBehaviour<InAppManager>.Instance;
		// Every finished purchase goes to localPlayer.applyPurchase, which throws for product
		// types it does not handle.
		manager.setPurchaseApplier(onPurchaseFinished);
	}

	// Use this for initialization
	void Start()
	{
		MLoading anim = (MLoading)FindObjectOfType(typeof(MLoading));
		if(anim!=null)
			StartCoroutine(anim.finishLoadingAnimation());
	}

	private static void onPurchaseFinished(ShopProduct product)
	{
		localPlayer.applyPurchase(product);
	}

}
