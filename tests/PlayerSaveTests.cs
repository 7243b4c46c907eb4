/*
 * Checks that what one launch saves is read back by the next. The first test loads Player objects
 * directly around Relaunch and writes by hand the two keys that need the game scene. The second
 * buys through the shop screen's buttons and reads the shop's labels and sprites after a second
 * launch. OpenShop launches, can set the coins to an exact total and the level to 5, opens the
 * shop and waits. Click sends OnClick under the shop path and waits half a second.
 */
using brasatia.model;
using brasatia.statistics.mission.missions.description;
using UnityEngine;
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
            // Two fever mode upgrades and one coin magnet upgrade are read back as levels 2 and 1,
            // while protection stays at 0.
            player.boostLevels.Upgrade(BoostItem.BoostType.FEVER_MODE);
            player.boostLevels.Upgrade(BoostItem.BoostType.FEVER_MODE);
            player.boostLevels.Upgrade(BoostItem.BoostType.COIN_MAGNET);
            // RunnerSingleton and ConsumableItem.Add need the game scene (hero managers, shop menu): same keys they write.
            PlayerPrefsStore.SetInt("PREF_CHARACTER_SELECTED", (int)HeroType.KNIGHT);
            // The count key comes from the item's Key, so the two head starts are written under
            // the exact key that Count reads back.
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

        const string Shop = "MenuInterfaceManager/MShop/";
        const string Armory = "interfaceHeroes/m_menuShopHeroesSubTabs/heroesArmory/Table/";

        void OpenShop(int coins = 0)
        {
            Start();
            Host.RunSeconds(5);
            if (coins > 0)
            {
                // Adding the difference sets the total to exactly coins, whatever the launch
                // started with.
                GameManager.localPlayer.wallet.AddCoins(coins - GameManager.localPlayer.wallet.TotalCoins);
                GameManager.localPlayer.playerStat.Level = 5;   // the knight and the items unlocked
            }
            global::Start.Program.Send("MHome", "onShopButtonClicked", null);
            Host.RunSeconds(3);
        }

        void Click(string path)
        {
            global::Start.Program.Send(Shop + path, "OnClick", null);
            Host.RunSeconds(0.5f);
        }

        [Fact]
        public void WhatTheShopScreenBuysIsShownAgainByASecondLaunch()
        {
            OpenShop(30000);
            Click(Armory + "ArmoryRowwizard02/ButtonBuy");   // 12 500, worn
            Click("interfaceHeroes/menuShopHeroesCharacter/ButtonNext");
            Click("interfaceHeroes/menuShopHeroesCharacter/ButtonNext");   // the archer, locked below level 12: dimmed
            Click("interfaceHeroes/menuShopHeroesCharacter/ButtonPrevious");
            // After stepping to the dimmed archer and back, the knight's choose button is at full
            // alpha again.
            Assert.Equal(1f, Host.Find(Shop + "interfaceHeroes/menuShopHeroesCharacter/ChooseButton").GetComponent<UISprite>().alpha);
            Click("interfaceHeroes/menuShopHeroesCharacter/ChooseButton/Button");   // the knight, 10 000, chosen
            Click("Tabs/TabInventory");
            Click("interfaceInventory/Table/21-BonusRow/ButtonBuy");   // coin magnet level 1, 2 500
            Click("interfaceInventory/Table/42-InventoryRow/ButtonBuy");   // a head start, 1 000

            Relaunch();
            OpenShop();
            string screen = ScreenDump.Dump();
            // 30000 - 12500 - 10000 - 2500 - 1000 leaves 4000, shown as 000 004 000.
            Assert.Contains(Shop + "interfaceLevelCoins/m_labelCoins  label \"000 004 000\"", screen);
            // The check sprite marks the wizard costume as worn, a single hexagon shows coin
            // magnet level 1, and one head start remains.
            Assert.Contains(Shop + Armory + "ArmoryRowwizard02/m_spriteCheck", screen);
            Assert.Contains(Shop + "interfaceInventory/m_labelHeadstartCount  label \"1\"", screen);
            Assert.Contains(Shop + "interfaceInventory/Table/21-BonusRow/Hexagon1", screen);
            Assert.DoesNotContain(Shop + "interfaceInventory/Table/21-BonusRow/Hexagon2", screen);
            // One step along the heroes, the knight's choose button reads Selected.
            Click("interfaceHeroes/menuShopHeroesCharacter/ButtonNext");
            Assert.Contains(Shop + "interfaceHeroes/menuShopHeroesCharacter/ChooseButton/Label  label \"Selected\"", ScreenDump.Dump());
        }
    }
}
