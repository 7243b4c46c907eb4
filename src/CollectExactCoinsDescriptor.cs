/*
 * Holds the exact coin amount, taken from Count, and HeroMissionDescription wraps it as
 * single-run. Both accept overloads dispatch to the visitor.
 */
using brasatia.statistics.mission.missions.description;

public class CollectExactCoinsDescriptor : MissionDescriptor
{
	public readonly int Amount;

	public CollectExactCoinsDescriptor(int amount)
	{
		this.Amount = amount;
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
