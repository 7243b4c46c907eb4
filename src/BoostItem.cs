/// <summary>
/// Describes one purchasable boost. Its type selects the localization keys and icon name, and it
/// also selects which of the local player's stored boost levels is the upgrade level. That level
/// indexes the price array. Apply raises the stored level, so later reads of UpgradeLevel and Price
/// move one step along.
/// </summary>
public class BoostItem
{
	public enum BoostType
	{
		COIN_MAGNET,
		PROTECTION_SHIELD,
		FAST_FORWARD,
		FEVER_MODE
	}

	private BoostType m_type;

	private int[] m_priceArray;

	public BoostItem(BoostType iBoostType, int[] iPriceArray)
	{
		m_type = iBoostType;
		m_priceArray = iPriceArray;
	}

	public BoostType Kind
	{
		get
		{
			return m_type;
		}
	}

	public int Price
	{
		get
		{
			// Price is the entry at the current level, so level 2 reads m_priceArray[2]. The array
			// needs an entry for every level the player can hold whenever Price is read.
			return m_priceArray[UpgradeLevel];
		}
	}

	public string Name
	{
		get
		{
			return Localizer.Get("shop.bonus." + m_type.ToString().ToLower() + ".name");
		}
	}

	public string Description
	{
		get
		{
			return Localizer.Get("shop.bonus." + m_type.ToString().ToLower() + ".description");
		}
	}

	public string IconName
	{
		get
		{
			return "icon_inventory_bonus_" + m_type.ToString().ToLower();
		}
	}

	public int UpgradeLevel
	{
		get
		{
			switch (m_type)
			{
			case BoostType.COIN_MAGNET:
				return GameManager.localPlayer.boostLevels.CoinMagnetLevel;
			case BoostType.FAST_FORWARD:
				return GameManager.localPlayer.boostLevels.FastForwardLevel;
			case BoostType.FEVER_MODE:
				return GameManager.localPlayer.boostLevels.FeverModeLevel;
			case BoostType.PROTECTION_SHIELD:
				return GameManager.localPlayer.boostLevels.ProtectionLevel;
			default:
				throw new System.Exception("Unknown boost type : " + Kind);
			}
		}
	}

	public void Apply()
	{
		GameManager.localPlayer.boostLevels.Upgrade(m_type);
	}
}
