/*
 * Holds the hero whose costumes must all be bought, taken from HeroMissionDescription.Hero. Both
 * accept overloads dispatch this instance to the visitor.
 */
using brasatia.model;
using brasatia.statistics.mission.missions.description;

public class BuyAllCostumesOneHeroDescriptor : MissionDescriptor
{
	public readonly HeroType Hero;

	public BuyAllCostumesOneHeroDescriptor(HeroType hero)
	{ 
		this.Hero = hero;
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
