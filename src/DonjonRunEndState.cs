/// <summary>
/// After a dungeon run: once the server has the score, the progress screen shows the run's result.
/// The owner's next button sends the challenge to the guest and goes back to the lobby; the guest's
/// opens the reward (granted as it opens), whose next button makes a new challenge against the same
/// opponent. A score the server refused leads back to the lobby.
/// </summary>
public class DonjonRunEndState : ApplicationState, MDonjonProgressController, SendScoreListener
{
	private readonly DonjonChallenge _challenge;

	public DonjonRunEndState(DonjonChallenge challenge)
	{
		_challenge = challenge;
	}

	public void enter()
	{
		DonjonGameServerProxy.Instance.sendScore(_challenge, this);
	}

	public void exit()
	{
	}

	public ApplicationStateId getId()
	{
		return ApplicationStateId.DONJON_MENU;
	}

	public void onSendScoreSucces(RunScore score)
	{
		MDonjon donjon = MenuInterfaceManager.Instance.menuInterfaceDonjon;
		MenuInterfaceManager.Instance.showMenu(donjon, true, () => donjon.showProgression(_challenge, this));
	}

	public void onSendScoreError(string error)
	{
		ApplicationManager.Instance.goToDonjonLobby();
	}

	public void onProgressionScreenFinished()
	{
		MDonjonProgressionInterface progression = MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonProgression;
		if (!_challenge.hasGuestPlayed())
		{
			progression.hideInterface(true);
			ApplicationManager.Instance.goToDonjonLobby();
			return;
		}
		progression.showReward(_challenge, this);
		DonjonRewardService.GrantReward(_challenge);
	}

	public void onRewardScreenFinished()
	{
		MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonProgression.hideInterface(true);
		ApplicationManager.Instance.goToDonjonLobby(_challenge);
	}
}
