using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: fly this distance with the wizard (FLY_WITH_WIZARD).
/// </summary>
public class FlyWithWizardDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public FlyWithWizardDescriptor(int targetValue)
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
