using System;
using brasatia.model;
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: buy this hero (BUY_HERO). HeroToBuy and HeroType number their heroes differently, so the hero is converted by name.
/// </summary>
public class BuyHeroDescriptor : MissionDescriptor
{
	public readonly HeroType heroType;

	public BuyHeroDescriptor(HeroToBuy heroToBuy)
	{
		this.heroType = (HeroType) Enum.Parse(typeof(HeroType), heroToBuy.ToString());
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
