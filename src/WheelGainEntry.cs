/// <summary>
/// Immutable record pairing a wheel gain id with its sound name, sprite name and probability, all
/// fixed at construction.
/// </summary>
public class WheelGainEntry
{
	//Members
	public readonly WheelGainId 	GainId;
	public readonly string 			SoundName;
	public readonly string 			SpriteName;
	public readonly float 			Probability;

	//Constructor
	public WheelGainEntry( WheelGainId gainId, string soundName, string spriteName, float probability )
	{
		GainId = gainId;
		SoundName = soundName;
		SpriteName = spriteName;
		Probability = probability;
	}
}
