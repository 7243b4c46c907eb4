/*
 * Contract for reading the runner's current speed, updating it and adjusting it after transitions.
 */
namespace brasatia.runner.speed
{
	public interface RunnerSpeedComputer
	{
		float getCurrentSpeed();

		void update();

		void adjustSpeedAfterTransition();
	}
}
