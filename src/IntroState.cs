/// <summary>
/// State whose entry sets the level up with its intro; exit does nothing.
/// </summary>
class IntroState : InGameState
{
	public IntroState()
	{
	}

	public void enter()
	{
		LevelManager.Instance.initWithIntro();
	}

	public void exit()
	{
	}
}
