/*
 * Describes one hero costume. Its key joins the lower-cased hero type and the costume id, and that
 * key also names the player prefs flag recording whether the costume was bought. The flag is
 * loaded in the constructor and rewritten whenever IsBought is set. The icon names reuse the same
 * parts with different prefixes.
 */
using brasatia.model;

public class CostumeItem
{
	public HeroType Hero;

	private int m_costumeId;

	private int m_price;

	private int m_requiredLevel;

	private bool m_isBought;

	public int CostumeId
	{
		get
		{
			return m_costumeId;
		}
	}

	public int Price
	{
		get
		{
			return m_price;
		}
	}

	public int RequiredLevel
	{
		get
		{
			return m_requiredLevel;
		}
	}

	public bool IsBought
	{
		get
		{
			return m_isBought;
		}
		set
		{
			m_isBought = value;
			PlayerPrefsStore.SetBool("PREF_CHARACTER_ARMORY_BOUGHT_" + Key, m_isBought);
		}
	}

	public string Key
	{
		get
		{
			// A hero type named X with costume id 2 gives "x.costume2".
			return Hero.ToString().ToLower() + ".costume" + m_costumeId;
		}
	}

	public string DisplayName
	{
		get
		{
			return Localizer.Get("hero." + Key + ".name");
		}
	}

	public string Description
	{
		get
		{
			return Localizer.Get("hero." + Key + ".description");
		}
	}

	public string IconName
	{
		get
		{
			return "icon_" + Hero.ToString().ToLower() + "_costume" + m_costumeId;
		}
	}

	public string BigIconName
	{
		get
		{
			return "big_" + Hero.ToString().ToLower() + "_costume" + m_costumeId;
		}
	}

	public CostumeItem(HeroType iHeroType, int costumeId, int iPrice, int iRequiredLevel)
	{
		Hero = iHeroType;
		m_costumeId = costumeId;
		m_price = iPrice;
		m_requiredLevel = iRequiredLevel;
		m_isBought = PlayerPrefsStore.GetBool("PREF_CHARACTER_ARMORY_BOUGHT_" + Key, false);
	}

	public bool IsUnlockableAt(int playerLevel)
	{
		// Returns false for a costume already bought, so this means "available to unlock", not
		// "owned".
		return !m_isBought && m_requiredLevel <= playerLevel;
	}
}
