/*
 * Game HUD interface: showInterface slides it in with a TweenPosition and chooses the visible
 * panels and mission counters for the current run. Closing and pausing both play that tween in
 * reverse, and m_hideReason, set just before, decides whether the finished reverse also hides the
 * interface or only leaves the HUD off screen. applyPause freezes time and notifies pausable
 * children, and resume undoes that and slides the HUD back in. On return from the background
 * during the intro or an active run state, the game pauses and MCountDown counts down before
 * calling resume.
 */
using brasatia.runner.states;
using UnityEngine;

public class MGame : MInterface
{
	private enum HideReason
	{
		CLOSE,
		PAUSE
	}

	[SerializeField]
	private MGuardCounter m_guardCounter;

	[SerializeField]
	private MDistanceCounter m_distanceCounter;

	[SerializeField]
	private MCoinCounter m_coinCounter;

	[SerializeField]
	private Transform m_infosLeft;

	[SerializeField]
	private Transform m_infosRight;

	[SerializeField]
	private Transform m_donjonSuccess;

	public MGameStartConsumablePanel m_gameStartConsumablePanel;

	public MGameEndConsumablePanel m_gameEndConsumablePanel;

	public MPauseButtonController pauseController;

	private HideReason m_hideReason;

	/// <summary>
	/// Static; MGuardCounter reads KillCount from it every frame while it is active.
	/// </summary>
	public static RunContext runContext;

	private TweenPosition m_TweenPosition;

	public TweenPosition PositionTween
	{
		get
		{
			if (m_TweenPosition == null)
			{
				m_TweenPosition = GetComponent<TweenPosition>();
			}
			return m_TweenPosition;
		}
	}

	private void Awake()
	{
		// Anchors the side panels to the virtual screen edges: with a width of 1024, the left
		// panel sits at x = -462 and the right one at x = 492.
		m_infosLeft.localPosition = new Vector3((0f - UIManager.VirtualScreenSize.x) * 0.5f + 50f, m_infosLeft.localPosition.y, m_infosLeft.localPosition.z);
		m_infosRight.localPosition = new Vector3(UIManager.VirtualScreenSize.x * 0.5f - 20f, m_infosRight.localPosition.y, m_infosRight.localPosition.z);
		PositionTween.onFinished += onTransitionFinished;
	}

	public override void showInterface()
	{
		base.showInterface();
		PositionTween.Play(true);
		m_gameStartConsumablePanel.disableStartBonusButtons();
		ObjectHelper.SetActive(m_donjonSuccess.gameObject, false);
		ObjectHelper.SetActive(m_infosRight.gameObject, !SingletonMonoBehaviour<LevelManager>.Instance.IsDonjonRun);
		// Outside dungeon runs none of the three counters is shown; in a dungeon run at most one
		// shows, the one matching the mission type.
		ObjectHelper.SetActive(m_guardCounter.gameObject, SingletonMonoBehaviour<LevelManager>.Instance.IsDonjonRun && SingletonMonoBehaviour<LevelManager>.Instance.LastDonjonRunMissionType == DonjonRun.MissionType.KILL_GUARDS);
		ObjectHelper.SetActive(m_distanceCounter.gameObject, SingletonMonoBehaviour<LevelManager>.Instance.IsDonjonRun && SingletonMonoBehaviour<LevelManager>.Instance.LastDonjonRunMissionType == DonjonRun.MissionType.RUN_DISTANCE);
		ObjectHelper.SetActive(m_coinCounter.gameObject, SingletonMonoBehaviour<LevelManager>.Instance.IsDonjonRun && SingletonMonoBehaviour<LevelManager>.Instance.LastDonjonRunMissionType == DonjonRun.MissionType.COLLECT_COINS);
		pauseController.init();
	}

	public override void hideInterface()
	{
		m_hideReason = HideReason.CLOSE;
		startEndTransition();
	}

	private void startEndTransition()
	{
		PositionTween.Play(forward: false);
	}

	private void onTransitionFinished(UITweener tween)
	{
		// onFinished also fires after forward playback and after a pause's reverse; only a reverse
		// started by CLOSE hides the interface.
		if (tween.direction == AnimationOrTween.Direction.Reverse && m_hideReason == HideReason.CLOSE)
		{
			base.hideInterface();
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Only the return from the background (pauseStatus false) is handled; the debug no-pause
		// mode skips it entirely.
		if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.noPauseMode || pauseStatus)
		{
			return;
		}
		if (RunnerStateManager.CurrentState == RunnerStates.Intro)
		{
			MCountDown menuCountDown = SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuCountDown;
			// During the intro the countdown is restarted only if it was already on screen.
			if (menuCountDown.isVisible())
			{
				applyPause();
				menuCountDown.showCountDown(resume, 0.1f);
			}
		}
		else if (RunnerStateManager.CurrentState == RunnerStates.Play || RunnerStateManager.CurrentState == RunnerStates.AfterTransition || RunnerStateManager.CurrentState == RunnerStates.CanonBlast || RunnerStateManager.CurrentState.type == RunnerStateType.STATE_FAST_FORWARD || RunnerStateManager.CurrentState == RunnerStates.Resurrection)
		{
			MCountDown menuCountDown2 = SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuCountDown;
			// Skips when a countdown or the pause menu is already up, so pauses do not stack.
			if (menuCountDown2.isCountingDown() || SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfacePause.isVisible())
			{
				return;
			}
			applyPause();
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.enableInteractions(enabled: false);
			menuCountDown2.showCountDown(resume, 0.1f);
		}
	}

	private void onButtonPauseClicked()
	{
		applyPause();
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfacePause.showInterface();
	}

	/// <summary>
	/// GetComponentsInChildren without includeInactive reaches only active children. Setting PAUSE
	/// before the reverse tween keeps onTransitionFinished from closing the interface.
	/// </summary>
	private void applyPause()
	{
		Time.timeScale = 0f;
		PausableMonoBehaviour[] componentsInChildren = GetComponentsInChildren<PausableMonoBehaviour>();
		foreach (PausableMonoBehaviour pausableMonoBehaviour in componentsInChildren)
		{
			pausableMonoBehaviour.onPause();
		}
		m_hideReason = HideReason.PAUSE;
		startEndTransition();
	}

	/// <summary>
	/// Passed as the countdown's callback, so it runs before the GO animation; it re-enables the
	/// interactions disabled on the background path.
	/// </summary>
	public void resume()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.enableInteractions(enabled: true);
		Time.timeScale = 1f;
		PausableMonoBehaviour[] componentsInChildren = GetComponentsInChildren<PausableMonoBehaviour>();
		foreach (PausableMonoBehaviour pausableMonoBehaviour in componentsInChildren)
		{
			pausableMonoBehaviour.onResume();
		}
		PositionTween.Play(true);
	}

	public void showDonjonRunSuccess()
	{
		ObjectHelper.SetActive(m_donjonSuccess.gameObject, true);
	}

	public void showStartConsumable()
	{
		m_gameStartConsumablePanel.showStartConsumable();
	}
}
