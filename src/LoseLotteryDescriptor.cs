using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal holding how many times to lose, filled from Count.
/// </summary>
public class LoseLotteryDescriptor : MissionDescriptor
{ 
	public readonly int Times;

	public LoseLotteryDescriptor(int times)
	{
		this.Times = times;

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
