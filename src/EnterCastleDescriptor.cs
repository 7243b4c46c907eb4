using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: enter the castle this many times (ENTER_CASTLE).
/// </summary>
public class EnterCastleDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public EnterCastleDescriptor(int targetValue)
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
