/*
 * Holds how many first places in the rankings are required, taken from Count. Both accept
 * overloads dispatch to the visitor.
 */
using brasatia.statistics.mission.missions.description;

public class FirstPlaceInRankingsDescriptor : MissionDescriptor
{
	public readonly int Count;

	public FirstPlaceInRankingsDescriptor(int count)
	{
		this.Count = count;
	}

	public void accept(MissionDescriptorVisitor visitor)
	{
		visitor.visit(this);
	}

	public T accept<T, A>(MissionDescriptorVisitor<T, A> visitor, A arg)
	{
		return visitor.visit(this, arg);
	}
}
