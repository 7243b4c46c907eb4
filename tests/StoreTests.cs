using System.Linq;
using brasatia.managers.inApp;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop's coins tab: coin packs and the doubler through the billing stand-in, free coins.</summary>
    public class StoreTests : Launch
    {
        const string Coins = "MenuInterfaceManager/MShop/interfaceCoins/";

        void OpenCoinsTab()
        {
            Start();
            Host.RunSeconds(5);
            Send("MHome", "onShopButtonClicked");
            Host.RunSeconds(3);
            Click("MenuInterfaceManager/MShop/Tabs/TabCoins");
        }

        static void Click(string path)
        {
            Send(path, "OnClick");
            Host.RunSeconds(0.5f);
        }

        static string Popup { get { return Host.Find("MenuInterfaceManager/WoodenBoard/Label").GetComponent<UILabel>().text; } }

        [Fact]
        public void APackOrTheDoublerBoughtWithoutAVerifiedSignatureCreditsNothing()
        {
            OpenCoinsTab();
            string screen = ScreenDump.Dump();
            for (int i = 1; i <= 6; i++) Assert.Contains(Coins + "Table/CoinRow" + i + "/Spinner", screen);
            Assert.Contains(Coins + "Table/DoubleCoins/Description  label \"Double all coins you collect.\"", screen);
            try
            {
                // The store lists the products and answers paid, but without a key no store signature verifies.
                GoogleIAB.SetInventory(Enumerable.Range(0, 6).Select(i => InAppManager.CoinPacks[i]).Append<ShopProduct>(InAppManager.COIN_DOUBLER_PRODUCT)
                    .Select(p => new GoogleSkuInfo { productId = "brasatia_" + p.StoreProductId, title = p.StoreProductId, price = "$1.99" }).ToList(), null);
                Click(Coins + "ButtonRetry");
                Host.RunSeconds(2);
                foreach (string button in new[] { "CoinRow2/ButtonBuy", "DoubleCoins/ButtonBuy" })
                {
                    Assert.Contains(Coins + "Table/" + button, ScreenDump.Dump());   // shown once the store lists prices
                    GoogleIAB.SetPurchaseResult(Paid(button.StartsWith("Coin") ? "buy_25000_coins" : "double_coins"));
                    Click(Coins + "Table/" + button);
                    Assert.Equal("Purchase failed.", Popup);
                    Host.RunSeconds(2);
                }
                Relaunch();
                OpenCoinsTab();
                Assert.Equal(0, GameManager.localPlayer.wallet.TotalCoins);
                Assert.False(GameManager.localPlayer.wallet.DoubleCoinsEnabled);
                Assert.Contains(Coins + "Table/DoubleCoins/ButtonBuy", ScreenDump.Dump());
            }
            finally
            {
                GoogleIAB.SetInventory(null, null);
                GoogleIAB.SetPurchaseResult(null);
            }
        }

        static GooglePurchase Paid(string id)
        {
            return new GooglePurchase { productId = "brasatia_" + id, purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
                originalJson = "{\"productId\":\"brasatia_" + id + "\"}", signature = "c2lnbmVk" };
        }

        [Fact]
        public void TheFanPageAndFollowButtonsPayOnceEachAcrossLaunches()
        {
            string free = Coins + "Table/FreeCoins/";
            OpenCoinsTab();
            Click(free + "Facebook/Button");
            Host.RunSeconds(1);
            Assert.Equal("You got 1000 coins!", Popup);
            Click(free + "Facebook/Button");
            Click(free + "Twitter/Button");
            Host.RunSeconds(1);
            Assert.Equal(2000, GameManager.localPlayer.wallet.TotalCoins);

            Relaunch();
            OpenCoinsTab();
            Click(free + "Twitter/Button");
            Host.RunSeconds(1);
            Assert.Equal(2000, GameManager.localPlayer.wallet.TotalCoins);
            string screen = ScreenDump.Dump();
            Assert.Contains(free + "Facebook/Description  label \"Thanks for liking our page!\"", screen);
            Assert.Contains(free + "Twitter/Check", screen);
        }
    }
}
