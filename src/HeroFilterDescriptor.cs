using brasatia.model;
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Wrapper: the inner goal counts only in runs played with this hero.
/// </summary>
public class HeroFilterDescriptor : MissionDescriptor
{
	public readonly MissionDescriptor missionDescriptor;
	public readonly HeroType heroType;

	public HeroFilterDescriptor(MissionDescriptor missionDescriptor, HeroType heroType)
	{
		this.missionDescriptor = missionDescriptor;
		this.heroType = heroType;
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
