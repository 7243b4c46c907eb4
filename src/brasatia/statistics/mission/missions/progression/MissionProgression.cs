using System;
using System.IO;
using brasatia.statistics.core;

namespace brasatia.statistics.mission.missions.progression
{
	/// <summary>
	/// Tracks progress toward one mission by receiving statistics events; progress must survive
	/// restarts through save and load.
	/// </summary>
	public interface MissionProgression : StatisticsEventListener
	{
		/** Actions for external listeners. */
		event Action onMissionSuccess;

		/** Reset the progress to its initial state. */
		void reset();
		/// <summary>
		/// When this is false, the value from getProgression has no meaning to show.
		/// </summary>
		bool hasProgression();
		float getProgression();
		
		/** Save/Load progress. */
		
		void save(BinaryWriter writer);
		/// <summary>
		/// Must read exactly the fields save wrote, in the same order, or the rest of the stream is
		/// misread.
		/// </summary>
		void load(BinaryReader reader);
	}
}
