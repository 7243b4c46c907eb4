/*
 * Game-over variant that plays a death tutorial for the active hero. showInterface shows without
 * the show animation, snaps the Next button back to its tween start, instantiates a copy of the
 * tutorial prefab and plays it; the Next button slides in once the first loop completes.
 * hideInterface hides that copy and destroys it two seconds later.
 */
using System.Collections;
using UnityEngine;

public class MGameOverDeathTutorial : MGameOverInterface
{
	[SerializeField]
	private DeathTutorial m_runnerDeathTutorial;

	[SerializeField]
	private TweenPosition m_tweenPositionNextButton;

	private DeathTutorial m_activeTutorial;

	private void onNextButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.onNextButtonPressed();
	}

	public override void showInterface()
	{
		showInterface(iPlayShowAnimation: false);
		m_tweenPositionNextButton.transform.localPosition = m_tweenPositionNextButton.from;
		m_tweenPositionNextButton.Reset();
		GameObject gameObject = (GameObject)Object.Instantiate(m_runnerDeathTutorial.gameObject);
		m_activeTutorial = gameObject.GetComponent<DeathTutorial>();
		m_activeTutorial.playAnimation(SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.getHeroType(), onFirstLoopComplete);
	}

	public override void hideInterface()
	{
		base.hideInterface();
		m_activeTutorial.hideInterface();
		StartCoroutine(waitAndDestroy());
	}

	private IEnumerator waitAndDestroy()
	{
		yield return new WaitForSeconds(2f);
		// Unity's null check also covers a tutorial object already destroyed during the wait.
		if (m_activeTutorial != null)
		{
			m_activeTutorial.destroyTutorial();
		}
	}

	private void onFirstLoopComplete()
	{
		m_tweenPositionNextButton.Play(true);
	}

	public bool isFirstDeathWithCurrentHero()
	{
		return DeathTutorial.IsFirstDeath(SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.getHeroType());
	}
}
