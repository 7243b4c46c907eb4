namespace brasatia.game.manager
{
	/// <summary>
	/// A power-up running on the runner (magnet, fast forward, fever mode, shield).
	/// </summary>
	public interface BoostEffect
	{
		bool isActive();

		/// <summary>
		/// False when the effect absorbs a hit that would kill the runner.
		/// </summary>
		bool canKillRunner();

		/// <summary>
		/// Whether the effect may go on into the next floor, or must end before the floor does.
		/// </summary>
		bool isTransferableToAnotherFloor();
	}
}
