using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: glide this distance with the archer (HOVER_WITH_ARCHER).
/// </summary>
public class DescribedMission09 : MissionDescriptor
{
	public readonly int targetValue;

	public DescribedMission09(int targetValue)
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
