/// <summary>
/// What a sector of the prize wheel gives. NONE: no gain yet; INVALID: no sector found.
/// </summary>
public enum WheelGainId
{
	NONE,
	INVALID,
	NOTHING,
	MALUS,
	COINS_100,
	COINS_500,
	COINS_1000,
	HEADSTART,
	RESURRECT,
	CANONBLAST
}
