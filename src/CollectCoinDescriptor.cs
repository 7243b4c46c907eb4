/*
 * Holds the coin count a COLLECT_COINS mission needs; both accept overloads pass this descriptor
 * to the visitor's matching visit, the generic one with an argument.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: collect this many coins (COLLECT_COINS).
/// </summary>
public class CollectCoinDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public CollectCoinDescriptor(int targetValue)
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
