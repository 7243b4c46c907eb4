using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: gift this many items to friends (GIFT_ITEMS).
/// </summary>
public class GiftItemsDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public GiftItemsDescriptor(int targetValue)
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
