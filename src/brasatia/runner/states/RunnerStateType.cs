/*
 * Runner state types, from initialisation through play, transitions, death and resurrection to the
 * finished run. STATE_NOT_INITIALIZED is first, so it is the enum's default value.
 */
namespace brasatia.runner.states
{
	public enum RunnerStateType
	{
		STATE_NOT_INITIALIZED,
		STATE_INIT,
		STATE_PLAY,
		STATE_INTRO,
		STATE_BEFORE_TRANSITION,
		STATE_TRANSITION,
		STATE_AFTER_TRANSITION,
		STATE_DEAD,
		STATE_INVINCIBLE,
		STATE_FINISH,
		STATE_RESURRECTION,
		STATE_CANONBLAST,
		STATE_FAST_FORWARD,
		STATE_RUN_FINISHED
	}
}
