/// <summary>
/// Pairs a fixed start and end angle with a gain entry that stays replaceable after construction.
/// </summary>
internal class SectorRange
{
	public readonly float StartAngle;

	public readonly float EndAngle;

	public WheelGainEntry Gain;

	public SectorRange(float startAngle, float endAngle, WheelGainEntry gainInfo)
	{
		StartAngle = startAngle;
		EndAngle = endAngle;
		Gain = gainInfo;
	}
}
