/*
 * Hero kinds: knight, wizard and archer, plus a separate ANY value.
 */
namespace brasatia.model
{
	public enum HeroType
	{
		KNIGHT,
		WIZARD,
		ARCHER,
		ANY
	}
}
