/*
 * Keeps one consumable's owned count in memory and in player prefs, under a key built from the
 * item's label. The count is loaded on construction and written back after every change. Add also
 * tells the shop inventory view to refresh its counts. Consume lowers only a positive count and
 * dispatches an item-used statistics event.
 */
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;

public class ConsumableItem
{
	public readonly ConsumableItemType ItemType;

	public readonly int RequiredLevel;

	private string m_name;

	private CoinTally m_itemCount = new CoinTally();

	public string Key
	{
		get
		{
			return m_name;
		}
		private set
		{
			m_name = value;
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

	public int Count
	{
		get
		{
			return m_itemCount.Value();
		}
	}

	public string BigIconName
	{
		get
		{
			return "icon_inventory_" + Key.ToLower() + "_big";
		}
	}

	public ConsumableItem(ConsumableItemType itemType, int requieredLevel)
	{
		RequiredLevel = requieredLevel;
		// Key must be set before the saved count is loaded, because the prefs key is built from
		// it.
		Key = RewardLabelRegistry.ConsumableItemLabels[itemType];
		ItemType = itemType;
		m_itemCount.SetValue(PlayerPrefsStore.GetInt("PREF_CHARACTER_INVENTORY_COUNT_" + Key, 0));
	}

	public void Add(int iValue)
	{
		// CoinTally.Add returns a new tally that replaces the old one.
		m_itemCount = CoinTally.Add(m_itemCount, iValue);
		PlayerPrefsStore.SetInt("PREF_CHARACTER_INVENTORY_COUNT_" + Key, m_itemCount.Value());
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceInventory.updateInventoryItemCount();
	}

	public void Consume()
	{
		// At zero nothing changes and no event is sent, so Consume cannot drive the count below
		// zero.
		if (m_itemCount.Value() > 0)
		{
			m_itemCount = CoinTally.Subtract(m_itemCount, 1);
			PlayerPrefsStore.SetInt("PREF_CHARACTER_INVENTORY_COUNT_" + Key, m_itemCount.Value());
			SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.ITEM_USED, ItemType, 1);
		}
	}

	public bool IsUnlockedAt(int playerLevel)
	{
		return RequiredLevel <= playerLevel;
	}
}
