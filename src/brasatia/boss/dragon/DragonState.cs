namespace brasatia.boss.dragon
{
		/// <summary>
		/// One state of the dragon's state machine, advanced once a frame by the dragon's LateUpdate.
		/// </summary>
		public interface DragonState
		{
				void update();
		}
}
