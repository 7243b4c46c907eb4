using brasatia.statistics.mission.missions.description;

/// <summary>
/// Wrapper: the inner goal is met within one run by its nature (its progress starts again each run).
/// </summary>
public class SingleRunDescriptor : MissionDescriptor
{
	public readonly MissionDescriptor missionDescriptor;

	public SingleRunDescriptor(MissionDescriptor missionDescriptor)
	{
		this.missionDescriptor = missionDescriptor;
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
