/*
 * Holds the amount of money to spend, taken from Count. Both accept overloads dispatch this
 * instance to the visitor's matching overload.
 */
using brasatia.statistics.mission.missions.description;

public class SpendMoneyDescriptor : MissionDescriptor
{
	public readonly int Amount;

	public SpendMoneyDescriptor(int amount)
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
