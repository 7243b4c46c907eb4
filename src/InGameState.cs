/// <summary>
/// A state of InGameManager (idle, intro, run, mini game): entered and left in turn.
/// </summary>
public interface InGameState
{
	void enter();
	void exit();
}
