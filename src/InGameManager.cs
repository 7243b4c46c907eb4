/*
 * Holds the single current in-game state and switches it through setState, which exits the old
 * state before entering the new one. Standard runs start with a fresh context allowing three
 * resurrections. continueGame reuses an existing context, so shields and counters carry over.
 * endRun returns to idle after a one-second delay.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BrasaTia/InGame manager")]
class InGameManager : SingletonMonoBehaviour<InGameManager>
{
	private const int ALLOWED_RESURRECT_PER_LEVEL = 3;

	private InGameState _inGameState = new IdleState();

	private void setState(InGameState inGameState)
	{
		_inGameState.exit();
		_inGameState = inGameState;
		_inGameState.enter();
	}

	public void startStandardRun(bool startInsideCastle)
	{
		setState(new StandardRunState(StandardRunState.EnteringState.LEVEL_START, this, new RunContext(ALLOWED_RESURRECT_PER_LEVEL), startInsideCastle));
	}
	
	public void endRun()
	{
		StartCoroutine(waitForTransitionCoroutine());
	}
	
	private IEnumerator waitForTransitionCoroutine()
	{
		yield return new WaitForSeconds(1f);
		setState(new IdleState());
	}

	public void startIntro()
	{
		setState(new IntroState());
	}

	/// <summary>
	/// The intro state is entered and then exited straight away, so LevelManager.initWithIntro runs
	/// before the run starts inside the castle.
	/// </summary>
	public void restartRun()
	{
		startIntro();
		startStandardRun(true);
	}
	
	public void setupDonjonRun(DonjonChallenge donjonChallenge)
	{
		setState(new DonjonRunState(donjonChallenge));
	}

    public void showMiniGame(RunContext runContext)
    {
		setState(new MiniGameState(runContext));
    }

	public void continueGame(StandardRunState.EnteringState enteringState, RunContext runContext)
	{
		setState(new StandardRunState(enteringState, this, runContext, false));
	}
}
