using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: dash this many times with the knight (DASH_WITH_KNIGHT).
/// </summary>
public class DashDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public DashDescriptor(int targetValue)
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
