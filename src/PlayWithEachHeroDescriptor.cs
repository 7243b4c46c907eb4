/*
 * Parameterless descriptor for playing with each hero. Both accept overloads only dispatch this
 * instance to the visitor.
 */
using brasatia.statistics.mission.missions.description;

public class PlayWithEachHeroDescriptor : MissionDescriptor
{
	public PlayWithEachHeroDescriptor()
	{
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
