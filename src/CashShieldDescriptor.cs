using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: cash this many shields at the prize wheel (CASH_SHIELD).
/// </summary>
public class CashShieldDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public CashShieldDescriptor(int targetValue)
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
