/*
 * Application state that plays the reward sequence for a finished dungeon challenge. It passes
 * itself as the controller, so the progression and reward screens call back into it. When the
 * progression screen finishes, the reward screen is shown and the reward is granted and validated.
 * When the reward screen finishes, the interface is hidden and the challenge summary opens.
 */
using brasatia.analytics;

public class DonjonRewardState : ApplicationState, MDonjonProgressController {

	private readonly DonjonChallenge previousChallenge;

	public DonjonRewardState( DonjonChallenge donjonChallenge ) {
		this.previousChallenge = donjonChallenge;
	}


	public void enter(){

		MenuInterfaceManager.Instance.menuInterfaceDonjon.showProgression( new DonjonProgression( previousChallenge ) , this );

	}



	public void exit() {
	}

	public ApplicationStateId getId() {
		return ApplicationStateId.DONJON_PREVIOUS_REWARD;
	}

	public void onProgressionScreenFinished() {
		DonjonProgression finalResult = new DonjonProgression( previousChallenge );
		MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonProgression.showReward( finalResult, this );
		// This runs only from the progression screen's callback, so the reward is credited after
		// that screen finishes.
		DonjonRewardService.GrantAndValidateReward ( previousChallenge );
	}

	public void onRewardScreenFinished() {
		MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonProgression.hideInterface( true );
		ApplicationManager.Instance.showDonjonChallengeSummary( new FixedChallengeProvider( previousChallenge ) );
	}




}
