/// <summary>
/// What ApplicationState.getId returns to name a state's kind.
/// </summary>
public enum ApplicationStateId
{
	MENU,
	GAME,
	GAME_OVER,
	DONJON_MENU,
	DONJON_PREVIOUS_REWARD
}
