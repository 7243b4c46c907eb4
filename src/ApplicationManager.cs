using System;
using System.Collections;

/// <summary>
/// Moves the application between its states: menus (with the castle intro behind them), run, game
/// over and the dungeon screens. Each change exits the old state, enters the new one, then tells
/// the onStateChanged listeners.
/// </summary>
public class ApplicationManager : SingletonMonoBehaviour<ApplicationManager>
{
	public event Action<ApplicationState, ApplicationState> onStateChanged;

	private ApplicationState m_state;

	/// <summary>
	/// Runs after MenuInterfaceManager.Start has hidden every screen: the launch shows home at once,
	/// without doors (the loader's doors cover it until they open).
	/// </summary>
	private IEnumerator Start()
	{
		yield return null;
		goToMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceHome, false);
	}

	/// <summary>
	/// The first state has no old one: it is entered, and listeners hear only of later changes.
	/// </summary>
	private void setState(ApplicationState state)
	{
		ApplicationState old = m_state;
		if (old != null)
		{
			old.exit();
		}
		m_state = state;
		m_state.enter();
		if (old != null && onStateChanged != null)
		{
			onStateChanged(old, m_state);
		}
	}

	public void playStandardRun(bool startInside)
	{
		setState(new RunStartState(startInside));
	}

	public void onGameFinished(RunResult result)
	{
		setState(new GameOverState(result));
	}

	public void backToHome()
	{
		goToMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceHome, true);
	}

	public void goToMenu(MenuConstants.MenuEntryPoint entryPoint)
	{
		goToMenu(entryPoint, false);
	}

	public void goToMenu(MenuConstants.MenuEntryPoint entryPoint, bool useDoors)
	{
		MenuInterfaceManager menus = SingletonMonoBehaviour<MenuInterfaceManager>.Instance;
		MInterface menu;
		switch (entryPoint)
		{
		case MenuConstants.MenuEntryPoint.SHOP:
			menu = menus.menuInterfaceShop;
			break;
		case MenuConstants.MenuEntryPoint.QUEST:
			menu = menus.menuInterfaceQuest;
			break;
		default:
			menu = menus.menuInterfaceLeaderboard;
			break;
		}
		goToMenu(menu, useDoors);
	}

	private void goToMenu(MInterface menu, bool useDoors)
	{
		setState(new MenuState(menu, useDoors));
	}

	// Dungeon screens.

	/// <summary>
	/// With a finished challenge, the dungeon screen makes a new one against the same opponent
	/// instead of showing the lobby.
	/// </summary>
	public void goToDonjonLobby(DonjonChallenge previousChallenge = null)
	{
		setState(new DonjonMenuState(previousChallenge));
	}

	public void showDonjonChallengeSummary(DonjonChallengeProvider provider)
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceDonjon.showSummary(provider);
	}

	public void playDonjonChallenge(DonjonChallenge challenge)
	{
		setState(new RunStartState(challenge));
	}

	public void showPreviousChallengeReward(DonjonChallenge challenge)
	{
		setState(new DonjonRewardState(challenge));
	}

	public void onDungeonRunFinished(DonjonChallenge challenge)
	{
		setState(new DonjonRunEndState(challenge));
	}
}
