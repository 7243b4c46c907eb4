using brasatia.statistics.mission.missions.description;

/// <summary>
/// Wrapper: the inner goal builds up over any number of runs.
/// </summary>
public class SeveralRunsDescriptor : MissionDescriptor
{
	public readonly MissionDescriptor missionDescriptor;

	public SeveralRunsDescriptor(MissionDescriptor missionDescriptor)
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
