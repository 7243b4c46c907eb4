using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal holding a level, filled from the description's Count.
/// </summary>
public class MinLevelDescriptor : MissionDescriptor
{
	public readonly int Level;

	public MinLevelDescriptor(int level)
	{
		this.Level = level;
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
