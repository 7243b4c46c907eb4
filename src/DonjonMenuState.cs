/*
 * Application state for the dungeon menu. On entry it fades to the looping home music and loads
 * dungeon textures. It then recreates the previous challenge or shows the dungeon lobby, switching
 * to the dungeon menu interface first if another interface is current. Exit does nothing.
 */
using UnityEngine;

public class DonjonMenuState : ApplicationState {

	private readonly DonjonChallenge previousChallenge;

	public DonjonMenuState( DonjonChallenge previousChallenge ) {
		this.previousChallenge = previousChallenge;
	}

	public void enter() {
		AudioManager.Instance.FadeToMusic( SoundEventNames.MusicHome, AudioManager.AudioClipMode.LOOP, 0.7f, 1f );
		MDonjon.loadTextures();
		if ( MenuInterfaceManager.Instance.CurrentInterface == MenuInterfaceManager.Instance.menuInterfaceDonjon ) {
			createChallengeOrshowDonjonHome();
		} else {
			// The branch is handed to showMenu instead of being run here, so that showMenu
			// controls when it runs relative to the menu switch.
			MenuInterfaceManager.Instance.showMenu( MenuInterfaceManager.Instance.menuInterfaceDonjon , true ,createChallengeOrshowDonjonHome );
		}
	}


	private void createChallengeOrshowDonjonHome() {
		// retour du succés / echec
		if ( previousChallenge != null ) {
			MDonjonCreateGame.CreateChallenge( previousChallenge );
		} else {
			MenuInterfaceManager.Instance.menuInterfaceDonjon.showLobby();
		}
	}

	public void exit() {
	}

	public ApplicationStateId getId() {
		return ApplicationStateId.DONJON_MENU;
	}

}
