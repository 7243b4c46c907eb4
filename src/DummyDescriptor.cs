using brasatia.statistics.mission.missions.description;

/// <summary>
/// No goal (DUMMY): never succeeds.
/// </summary>
public class DummyDescriptor : MissionDescriptor
{
	public void accept(MissionDescriptorVisitor visitor)
	{
		visitor.visit(this);
	}

	public T accept<T, A>(MissionDescriptorVisitor<T, A> visitor, A arg)
	{
		return visitor.visit(this, arg);
	}
}
