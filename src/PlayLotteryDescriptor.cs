using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: play the prize wheel this many times (PLAY_LOTTERY).
/// </summary>
public class PlayLotteryDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public PlayLotteryDescriptor(int targetValue)
	{
		this.targetValue = targetValue;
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
