/*
 * Holds the ordered hero list for the play-in-order mission; the array is stored as passed, not
 * copied. Both accept overloads dispatch to the visitor.
 */
using brasatia.model;
using brasatia.statistics.mission.missions.description;

public class PlayHeroesInOrderDescriptor : MissionDescriptor
{
	public readonly HeroType[] Heroes;

	public PlayHeroesInOrderDescriptor(HeroType[] heros)
	{
		this.Heroes = heros;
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
