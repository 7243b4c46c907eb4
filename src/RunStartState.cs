/// <summary>
/// Application state for an active run. Without a dungeon challenge it hides the home menu, shows
/// the intro with flags that depend on whether the run starts inside, and starts a standard run.
/// With a challenge it closes the doors first. Once they are closed, it swaps the dungeon menu for
/// the intro, sets up the dungeon run and reopens the doors. The challenge constructor always sets
/// startInside to false. Exit ends the run in both cases.
/// </summary>
public class RunStartState : ApplicationState
{
	private readonly DonjonChallenge mDonjonChallenge;

	private readonly bool m_startRunInside;

	public RunStartState(DonjonChallenge donjonChallenge)
	{
		mDonjonChallenge = donjonChallenge;
		m_startRunInside = false;
	}

	public RunStartState(bool startInside)
	{
		mDonjonChallenge = null;
		m_startRunInside = startInside;
	}

	public void enter()
	{
		if (mDonjonChallenge == null)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceHome.hideInterface();
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceIntro.showInterface(true, !m_startRunInside);
			SingletonMonoBehaviour<InGameManager>.Instance.startStandardRun(m_startRunInside);
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.Doors.closeDoors(delegate
			{
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceDonjon.hideInterface();
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceIntro.showInterface(false, true);
				SingletonMonoBehaviour<InGameManager>.Instance.setupDonjonRun(mDonjonChallenge);
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.Doors.openDoors(null);
			});
		}
	}

	public void exit()
	{
		SingletonMonoBehaviour<InGameManager>.Instance.endRun();
	}

	public ApplicationStateId getId()
	{
		return ApplicationStateId.GAME;
	}
}
