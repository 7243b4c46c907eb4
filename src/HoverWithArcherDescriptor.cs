using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: glide this distance with the archer (HOVER_WITH_ARCHER).
/// </summary>
public class HoverWithArcherDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public HoverWithArcherDescriptor(int targetValue)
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
