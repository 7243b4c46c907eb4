using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: survive this many dragon passages (SURVIVE_DRAGON).
/// </summary>
public class DescribedMission06 : MissionDescriptor
{
	public readonly int targetValue;

	public DescribedMission06(int targetValue)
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
