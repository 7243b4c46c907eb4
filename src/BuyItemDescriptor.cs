/*
 * Holds the consumable a BUY_ITEM mission asks for; accept calls visitor.visit(this), so overload
 * resolution picks the visit for this descriptor, and the generic form returns its result.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: buy this consumable item (BUY_ITEM).
/// </summary>
public class BuyItemDescriptor : MissionDescriptor
{
	public readonly ConsumableItemType itemToBuy;

	public BuyItemDescriptor(ConsumableItemType itemToBuy)
	{
		this.itemToBuy = itemToBuy;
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
