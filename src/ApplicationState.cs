/// <summary>
/// A state of ApplicationManager (menus, run, game over, dungeon screens): entered and left in turn.
/// </summary>
public interface ApplicationState
{
	void enter();
	void exit();
	ApplicationStateId getId();
}
