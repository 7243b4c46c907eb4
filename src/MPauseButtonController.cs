/*
 * Turns the pause button's collider and BackButtonListener on only when a caller allows it and the
 * runner's current state is not Dead, Finish or RunFinished. OnEnable resets both conditions to
 * true and subscribes to state changes, and init hides the whole button during dungeon runs.
 */
using brasatia.runner.states;
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/Pause Button controller")]
public class MPauseButtonController : MonoBehaviour
{
	private bool m_stateButtonPauseVisible;

	private bool m_allowedButtonPause;

	public void OnEnable()
	{
		RunnerStateManager.onStateEnter += onStateEnter;
		m_allowedButtonPause = true;
		m_stateButtonPauseVisible = true;
		enablePauseButton();
	}

	public void OnDisable()
	{
		RunnerStateManager.onStateEnter -= onStateEnter;
	}

	public void init()
	{
		ObjectHelper.SetActive(base.gameObject, !SingletonMonoBehaviour<LevelManager>.Instance.IsDonjonRun);
	}

	private void onStateEnter(RunnerState iRunnerState, object iParameter)
	{
		// Entering any other state, including ones after death, makes the button usable again.
		m_stateButtonPauseVisible = iRunnerState != RunnerStates.Dead && iRunnerState != RunnerStates.Finish && iRunnerState != RunnerStates.RunFinished;
		enablePauseButton();
	}

	public void allowPauseButton(bool allowed)
	{
		m_allowedButtonPause = allowed;
		enablePauseButton();
	}

	public bool isPauseAllowed()
	{
		return m_allowedButtonPause;
	}

	private void enablePauseButton()
	{
		bool isButtonpausedActive = m_allowedButtonPause && m_stateButtonPauseVisible;
		GetComponent<Collider>().enabled = isButtonpausedActive;
		GetComponent<BackButtonListener>().enabled = isButtonpausedActive;
	}
}
