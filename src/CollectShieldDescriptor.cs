/*
 * Holds the shield count a COLLECT_SHIELDS mission needs; accept hands this descriptor to the
 * visitor's own visit overload, the generic form also passing an argument back.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: collect this many shields (COLLECT_SHIELDS).
/// </summary>
public class CollectShieldDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public CollectShieldDescriptor(int targetValue)
	{
		this.targetValue = targetValue;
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
