/*
 * Contract for a runner state object, which reports its state type.
 */
namespace brasatia.runner.states
{
	public interface RunnerState
	{
		RunnerStateType type
		{
			get;
		}
	}
}
