/*
 * Holds the distance for the avoid-coins mission, built from Count. Both accept overloads hand
 * this instance to the matching visitor overload.
 */
using brasatia.statistics.mission.missions.description;

public class AvoidCoinsDescriptor : MissionDescriptor
{
	public readonly int Distance;

	public AvoidCoinsDescriptor(int distance)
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
