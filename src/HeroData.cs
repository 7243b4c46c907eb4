/*
 * Holds one hero's shop data: price, required level, owned flag and costume list, with texts
 * looked up from the lower-cased hero name. The owned flag and the selected costume are both kept
 * in player prefs keyed by that name. A hero priced at zero counts as owned without reading prefs.
 * Vanities must be assigned before SelectedVanity is read, because its setter restores the saved
 * costume.
 */
using brasatia.model;

public class HeroData
{
	private int m_price;

	private int m_requiredLevel;

	private bool m_isBought;

	private CostumeItem[] m_vanityItemArray;

	private CostumeItem m_currentVanity;

	private HeroType m_type;

	public string HeroKey
	{
		get
		{
			return Hero.ToString().ToLower();
		}
	}

	public string DisplayName
	{
		get
		{
			return Localizer.Get("hero." + HeroKey + ".name");
		}
	}

	public string Description
	{
		get
		{
			return Localizer.Get("hero." + HeroKey + ".description");
		}
	}

	public string SkillName
	{
		get
		{
			return Localizer.Get("hero." + HeroKey + ".skill.name");
		}
	}

	public string SkillDescription
	{
		get
		{
			return Localizer.Get("hero." + HeroKey + ".skill.description");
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

	public HeroType Hero
	{
		get
		{
			return m_type;
		}
		private set
		{
			m_type = value;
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
			// This prefs key upper-cases the hero name, while the costume selection key below
			// keeps it lower-case.
			PlayerPrefsStore.SetBool("PREF_CHARACTER_BOUGHT_" + HeroKey.ToUpper(), m_isBought);
		}
	}

	public CostumeItem[] Vanities
	{
		get
		{
			return m_vanityItemArray;
		}
		set
		{
			m_vanityItemArray = value;
			string @string = PlayerPrefsStore.GetString("PREF_CHARACTER_VANITY_" + HeroKey, string.Empty);
			// A saved key that matches no costume leaves the current selection unchanged.
			if (!string.IsNullOrEmpty(@string))
			{
				for (int i = 0; i < m_vanityItemArray.Length; i++)
				{
					if (m_vanityItemArray[i].Key.Equals(@string))
					{
						m_currentVanity = m_vanityItemArray[i];
					}
				}
			}
			else if (m_currentVanity == null)
			{
				// With nothing saved and nothing selected, the first costume becomes the default
				// and is marked bought, which also writes its prefs flag. The array must therefore
				// hold at least one costume.
				m_currentVanity = m_vanityItemArray[0];
				m_currentVanity.IsBought = true;
			}
		}
	}

	public CostumeItem SelectedVanity
	{
		get
		{
			return m_currentVanity;
		}
		set
		{
			m_currentVanity = value;
			// Only the key is saved; the Vanities setter matches it back against the costume list
			// on the next load.
			PlayerPrefsStore.SetString("PREF_CHARACTER_VANITY_" + HeroKey, m_currentVanity.Key);
		}
	}

	public HeroData(HeroType iHeroType, int iPrice, int iRequiredLevel)
	{
		m_price = iPrice;
		m_requiredLevel = iRequiredLevel;
		Hero = iHeroType;
		if (iPrice == 0)
		{
			m_isBought = true;
		}
		else
		{
			m_isBought = PlayerPrefsStore.GetBool("PREF_CHARACTER_BOUGHT_" + HeroKey.ToUpper(), false);
		}
	}

	public bool IsUnlockableAt(int playerLevel)
	{
		return !m_isBought && m_requiredLevel <= playerLevel;
	}

	public override string ToString()
	{
		return string.Format("heroType: {0}", Hero);
	}
}
