/// <summary>
/// Wraps one hero type and orders the three types in a fixed ring (wizard, knight, archer), which
/// AllHeroTypes and the Next and Previous steps both follow. Navigation returns the three shared
/// static slots rather than new objects, so a slot from Next or Previous can be compared by
/// reference with Wizard, Knight or Archer.
/// </summary>
public class HeroTypeSlot
{
	public readonly brasatia.model.HeroType Hero;

	public HeroTypeSlot(brasatia.model.HeroType heroType)
	{
		this.Hero = heroType;
	}

	public static System.Collections.Generic.IEnumerable<brasatia.model.HeroType> AllHeroTypes()
	{
		yield return brasatia.model.HeroType.WIZARD;
		yield return brasatia.model.HeroType.KNIGHT;
		yield return brasatia.model.HeroType.ARCHER;
	}

	public HeroTypeSlot Next()
	{
		switch (this.Hero)
		{
		case brasatia.model.HeroType.WIZARD:
			return Knight;
		case brasatia.model.HeroType.KNIGHT:
			return Archer;
		case brasatia.model.HeroType.ARCHER:
			return Wizard;
		default:
			// Any hero type other than these three has no place in the ring, so it throws.
			throw new global::System.Exception();
		}
	}

	public HeroTypeSlot Previous()
	{
		switch (this.Hero)
		{
		case brasatia.model.HeroType.WIZARD:
			return Archer;
		case brasatia.model.HeroType.KNIGHT:
			return Wizard;
		case brasatia.model.HeroType.ARCHER:
			return Knight;
		default:
			throw new global::System.Exception();
		}
	}

	public static readonly HeroTypeSlot Wizard = new HeroTypeSlot(brasatia.model.HeroType.WIZARD);

	public static readonly HeroTypeSlot Knight = new HeroTypeSlot(brasatia.model.HeroType.KNIGHT);

	public static readonly HeroTypeSlot Archer = new HeroTypeSlot(brasatia.model.HeroType.ARCHER);
}
