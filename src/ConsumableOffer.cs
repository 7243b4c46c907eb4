/*
 * Pairs a consumable with a price and a quantity for sale, and takes its texts and small icon from
 * the consumable's key. Purchase adds the quantity to the consumable, which persists it, then
 * dispatches an item-bought statistics event carrying that quantity. The price is only stored and
 * returned here; nothing in this class spends coins.
 */
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;

public class ConsumableOffer
{
	private int m_price;

	private int m_itemCount;

	public readonly ConsumableItem consumable;

	public ConsumableOffer(ConsumableItem iShopItem, int iPrice, int iItemCount)
	{
		consumable = iShopItem;
		m_price = iPrice;
		m_itemCount = iItemCount;
	}

	public int Price
	{
		get
		{
			return m_price;
		}
	}

	public int ItemCount
	{
		get
		{
			return m_itemCount;
		}
	}

	public ConsumableItemType ItemType
	{
		get
		{
			return consumable.ItemType;
		}
	}

	public string Key
	{
		get
		{
			// A single-item offer uses the consumable's own localization key; any other quantity,
			// such as 5, reads the ".pack" variant.
			if (m_itemCount == 1)
			{
				return consumable.Key;
			}
			return consumable.Key + ".pack";
		}
	}

	public string DisplayName
	{
		get
		{
			return Localizer.Get("consumables." + Key + ".name");
		}
	}

	public string Description
	{
		get
		{
			return Localizer.Get("consumables." + Key + ".description");
		}
	}

	public string IconName
	{
		get
		{
			return "icon_inventory_" + consumable.Key.ToLower() + "_small";
		}
	}

	public int RequiredLevel
	{
		get
		{
			return consumable.RequiredLevel;
		}
	}

	public void Purchase()
	{
		consumable.Add(m_itemCount);
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.ITEM_BOUGHT, consumable.ItemType, m_itemCount);
	}
}
