using brasatia.model;
using brasatia.statistics.mission.missions.description;
using Xunit;

namespace Tests
{
    public class PlayerSaveTests : Launch
    {
        // GameManager holds one Player built at start and loaded in its Awake; a second launch is a new process.
        static Player LoadPlayer()
        {
            Player player = new Player();
            player.load();
            return player;
        }

        [Fact]
        public void CoinsHeroesBoostsAndItemsAreReadBackByASecondLaunch()
        {
            Player player = LoadPlayer();
            player.wallet.AddCoins(12000);
            HeroData knight = HeroRegistry.Instance.KnightData;
            knight.IsBought = true;
            knight.Vanities[2].IsBought = true;
            knight.SelectedVanity = knight.Vanities[2];
            player.boostLevels.Upgrade(BoostItem.BoostType.FEVER_MODE);
            player.boostLevels.Upgrade(BoostItem.BoostType.FEVER_MODE);
            player.boostLevels.Upgrade(BoostItem.BoostType.COIN_MAGNET);
            // RunnerSingleton and ConsumableItem.Add need the game scene (hero managers, shop menu): same keys they write.
            PlayerPrefsStore.SetInt("PREF_CHARACTER_SELECTED", (int)HeroType.KNIGHT);
            PlayerPrefsStore.SetInt("PREF_CHARACTER_INVENTORY_COUNT_" + new ConsumableItem(ConsumableItemType.HEAD_START, 3).Key, 2);

            Relaunch();
            player = LoadPlayer();

            Assert.Equal(12000, player.wallet.TotalCoins);
            knight = HeroRegistry.Instance.KnightData;
            Assert.True(knight.IsBought);
            Assert.False(HeroRegistry.Instance.ArcherData.IsBought);
            Assert.Equal(2, knight.SelectedVanity.CostumeId);
            Assert.True(knight.SelectedVanity.IsBought);
            Assert.Equal(HeroType.KNIGHT, (HeroType)PlayerPrefsStore.GetInt("PREF_CHARACTER_SELECTED", 1));
            Assert.Equal(2, player.boostLevels.FeverModeLevel);
            Assert.Equal(1, player.boostLevels.CoinMagnetLevel);
            Assert.Equal(0, player.boostLevels.ProtectionLevel);
            Assert.Equal(2, new ConsumableItem(ConsumableItemType.HEAD_START, 3).Count);
            Assert.Equal(0, new ConsumableItem(ConsumableItemType.RESURRECTION, 3).Count);
        }
    }
}
