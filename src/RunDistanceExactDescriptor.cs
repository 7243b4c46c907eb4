/*
 * Holds the exact distance to run, taken from Count and wrapped as single-run. Both accept
 * overloads dispatch to the visitor.
 */
using brasatia.statistics.mission.missions.description;

public class RunDistanceExactDescriptor : MissionDescriptor
{
	public readonly int Distance;

	public RunDistanceExactDescriptor(int distance)
	{
		this.Distance = distance;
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
