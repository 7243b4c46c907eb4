/*
 * Visitor entry point, with one accept that returns nothing and one that passes an argument and
 * returns a result.
 */
using brasatia.statistics.mission.common;

namespace brasatia.statistics.mission.missions.description
{
	public interface MissionDescriptor
	{
		void accept(MissionDescriptorVisitor visitor);

		R accept<R, A>(MissionDescriptorVisitor<R, A> visitor, A arg);
	}
}
