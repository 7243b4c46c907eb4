/// <summary>
/// Application state for the menus (home, shop, quests, leaderboard): the castle intro is set up
/// behind them, so a run can start from it, and the menu is shown, behind the doors if asked.
/// </summary>
public class MenuState : ApplicationState
{
	private readonly MInterface m_menu;

	private readonly bool m_useDoors;

	public MenuState(MInterface menu, bool useDoors)
	{
		m_menu = menu;
		m_useDoors = useDoors;
	}

	public void enter()
	{
		SingletonMonoBehaviour<InGameManager>.Instance.startIntro();
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(m_menu, m_useDoors);
	}

	public void exit()
	{
	}

	public ApplicationStateId getId()
	{
		return ApplicationStateId.MENU;
	}
}
