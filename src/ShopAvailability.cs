/*
 * Decides whether the local player can afford anything unlocked at their level: a hero, a costume
 * item of any hero in the registry, or a consumable offer. Each check reads the wallet's
 * TotalCoins and the player's level. It returns true at the first item that is both unlocked and
 * affordable, and false when none is. CanBuyItem tries heroes, then vanities, then inventory, and
 * stops at the first true.
 */
using System.Collections.Generic;
using brasatia.model;
using brasatia.statistics.mission.missions.description;

public class ShopAvailability
{
    public static bool CanBuyItem()
    {
        if (CanBuyHero() || CanBuyVanity() || CanBuyInventory())
        {
            return true;
        }

        return false;
    }

    public static bool CanBuyHero()
    {
        int huntCoinCount = GameManager.localPlayer.wallet.TotalCoins;
        Dictionary<HeroType, HeroData> heroDictHQ = HeroRegistry.Instance.HeroDataByType;

        foreach (HeroData hero in heroDictHQ.Values)
        {
            if (hero.IsUnlockableAt(GameManager.localPlayer.playerStat.Level))
            {
                // The comparison includes equality: with 500 coins, a hero priced at 500 counts as
                // affordable.
                if (hero.Price <= huntCoinCount)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool CanBuyVanity()
    {
        int huntCoinCount = GameManager.localPlayer.wallet.TotalCoins;
        Dictionary<HeroType, HeroData> heroDictHQ = HeroRegistry.Instance.HeroDataByType;

        foreach (HeroData hero in heroDictHQ.Values)
        {
            // Goes through the costume items of every hero in the registry, not just one hero.
            foreach (CostumeItem vanity in hero.Vanities)
            {
                if (vanity.IsUnlockableAt(GameManager.localPlayer.playerStat.Level))
                {
                    if (vanity.Price <= huntCoinCount)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // returns whether at least one of the inventory items is unlocked and affordable by the player
    public static bool CanBuyInventory()
    {
        int huntCoinCount = GameManager.localPlayer.wallet.TotalCoins;

        foreach (ConsumableOffer inventoryItem in SingletonMonoBehaviour<RunnerSingleton>.Instance.ConsumableOffers)
        {
            // Consumables use IsUnlockedAt on the consumable, while heroes and vanities use
            // IsUnlockableAt; the price comes from the offer.
            if (inventoryItem.consumable.IsUnlockedAt(GameManager.localPlayer.playerStat.Level))
            {
                if (inventoryItem.Price <= huntCoinCount)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
