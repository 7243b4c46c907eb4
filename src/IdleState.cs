/// <summary>
/// State with no behaviour, set at startup and after a run ends.
/// </summary>
class IdleState : InGameState
{
	public IdleState()
	{
	}

    public void enter()
	{
	}

	public void exit()
	{
    }
}
