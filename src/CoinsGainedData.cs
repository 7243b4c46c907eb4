/*
 * Pairs a coin amount with its source as the parameter of the COINS_GAINED event, and
 * isBonusSource is true for exactly five of the sources.
 */
using brasatia.analytics;

public struct CoinsGainedData
{
	public readonly CoinsGainedSource source;
	
	public readonly int amount;
	
	public CoinsGainedData(CoinsGainedSource source, int amount)
	{
		this.source = source;
		this.amount = amount;
	}
	
	public bool isBonusSource()
	{
		return source == CoinsGainedSource.FB_CONNECT
			|| source == CoinsGainedSource.TWITTER
			|| source == CoinsGainedSource.FAN_PAGE
			|| source == CoinsGainedSource.FLURRY_VIDEO
			|| source == CoinsGainedSource.BACK_OFFICE;
	}
}
