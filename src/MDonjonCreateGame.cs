/*
 * Holds the choice between creating a challenge from a Facebook friend or player list and creating
 * one against a random opponent. Picking an option swaps the choice panel for that sub-panel. The
 * static CreateChallenge overloads all lead into the last one, which picks a random run and opens
 * the challenge summary with a new DonjonChallengeCreator.
 */
using UnityEngine;

public class MDonjonCreateGame : MInterface
{
	public MDonjonCreateGameFacebook createGameFacebook;
	[SerializeField]
	private MDonjonCreateGameRandom m_createGameRandom;
	[SerializeField]
	private Transform m_createGameChoice;
	
	public override void showInterface()
	{
		base.showInterface();

		ObjectHelper.SetActive(m_createGameChoice.gameObject, true);
		createGameFacebook.hideInterface();
		m_createGameRandom.hideInterface();
	}

	private void onFacebookButtonClicked()
	{
		ObjectHelper.SetActive(m_createGameChoice.gameObject, false);
		createGameFacebook.showInterface();
	}

	private void onRandomButtonClicked()
	{
		ObjectHelper.SetActive(m_createGameChoice.gameObject, false);
		m_createGameRandom.showInterface();
	}

	public void onBackButtonPressed()
	{
		//switch directly to lobby
		if (ObjectHelper.GetActive(createGameFacebook.gameObject) || ObjectHelper.GetActive(m_createGameRandom.gameObject))
		{
			// Back from either sub-panel returns to the choice screen. Back from the choice screen
			// itself goes to the lobby.
			showInterface();
		}
		else
		{
			MenuInterfaceManager.Instance.menuInterfaceDonjon.showLobby();
		}
	}

	public static void CreateChallenge(DonjonChallenge previousChallenge)
	{
		// A rematch keeps the same opponent and hands the previous run to getRandomChallenge along
		// with the new pick.
		CreateChallenge(previousChallenge.opponentInfo, previousChallenge.runInfo);
	}

	public static void CreateChallenge(BrasaTiaPlayer guest)
	{
		// Passes a null previous run, so getRandomChallenge receives no earlier run.
		CreateChallenge(guest, null);
	}

	public static void CreateChallenge(BrasaTiaPlayer guest, DonjonChallenge.RunInfo previousRun)
	{
		DonjonChallenge.RunInfo runInfo = DonjonManager.Instance.getRandomChallenge(previousRun);

		ApplicationManager.Instance.showDonjonChallengeSummary(new DonjonChallengeCreator(DonjonGameServerProxy.Instance, guest, runInfo));
	}
}
