/*
 * Holds the upgrade level of each of four boosts, stored in PlayerPrefsStore. Load must run first,
 * or every level reads 0; each Upgrade saves its new level at once.
 */
using System;

public class PlayerBoostLevels 
{
	/// <summary>
	/// Levels run from 0 to this value; CanUpgrade allows an upgrade only from levels 0 to 3.
	/// </summary>
	private const int MaxBoostLevel = 4;

	public int CoinMagnetLevel { get; private set; }

	public int ProtectionLevel { get; private set; }
	
	public int FastForwardLevel { get; private set; }

	public int FeverModeLevel { get; private set; }
	
	public void Load()
	{
        CoinMagnetLevel = PlayerPrefsStore.GetInt("PREF_PLAYER_BOOST_COIN_MAGNET_LEVEL", 0);
        ProtectionLevel = PlayerPrefsStore.GetInt("PREF_PLAYER_BOOST_PROTECTION_LEVEL", 0);
        FastForwardLevel = PlayerPrefsStore.GetInt("PREF_PLAYER_BOOST_FAST_FORWARD_LEVEL", 0);
        FeverModeLevel = PlayerPrefsStore.GetInt("PREF_PLAYER_BOOST_FEVER_MODE_LEVEL", 0);
	}

	/// <summary>
	/// Raises the level without checking MaxBoostLevel, so callers check CanUpgrade first; a boost
	/// type not listed is ignored.
	/// </summary>
	public void Upgrade(BoostItem.BoostType boostType)
	{
		switch (boostType)
		{
                case BoostItem.BoostType.COIN_MAGNET:
			CoinMagnetLevel += 1;
			PlayerPrefsStore.SetInt("PREF_PLAYER_BOOST_COIN_MAGNET_LEVEL", CoinMagnetLevel);
			break;
                case BoostItem.BoostType.PROTECTION_SHIELD:
			ProtectionLevel += 1;
			PlayerPrefsStore.SetInt("PREF_PLAYER_BOOST_PROTECTION_LEVEL", ProtectionLevel);
			break;
                case BoostItem.BoostType.FAST_FORWARD:
                    FastForwardLevel += 1;
			PlayerPrefsStore.SetInt("PREF_PLAYER_BOOST_FAST_FORWARD_LEVEL", FastForwardLevel);
			break;
                case BoostItem.BoostType.FEVER_MODE:
			FeverModeLevel += 1;
			PlayerPrefsStore.SetInt("PREF_PLAYER_BOOST_FEVER_MODE_LEVEL", FeverModeLevel);
			break;
		}
	}
	
    /// <summary>
    /// Example: level 3 returns true and level 4 returns false. A boost type not listed throws
    /// instead of returning.
    /// </summary>
    public bool CanUpgrade(BoostItem.BoostType boostType)
	{
		switch (boostType)
		{
                case BoostItem.BoostType.COIN_MAGNET:
			return CoinMagnetLevel < MaxBoostLevel;
                case BoostItem.BoostType.PROTECTION_SHIELD:
			return ProtectionLevel < MaxBoostLevel;
                case BoostItem.BoostType.FAST_FORWARD:
			return FastForwardLevel < MaxBoostLevel;
                case BoostItem.BoostType.FEVER_MODE:
			return FeverModeLevel < MaxBoostLevel;
		}
		throw new Exception("Unknown boost type : " + boostType);
	}
}
