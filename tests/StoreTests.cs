/*
 * Drives the shop through its scene paths: launch, open the shop from home, pick the coins tab,
 * then send OnClick to buttons and read the wooden board's label and the screen dump. Before each
 * purchase click, a result is set on GoogleIAB, and finally resets it to null so later tests get
 * the default answer again. Relaunch followed by reopening the tab checks what the wallet and the
 * free-coin buttons keep across launches.
 */
using System.Linq;
using brasatia.managers.inApp;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop's coins tab: coin packs and the doubler through the billing stand-in, free coins.</summary>
    public class StoreTests : Launch
    {
        /// <summary>
        /// The path prefix shared by every element of the coins tab.
        /// </summary>
        const string Coins = "MenuInterfaceManager/MShop/interfaceCoins/";

        void OpenCoinsTab()
        {
            // Five seconds for launch and three for the shop to open; Click adds half a second
            // after the tab.
            Start();
            Host.RunSeconds(5);
            Send("MHome", "onShopButtonClicked");
            Host.RunSeconds(3);
            Click("MenuInterfaceManager/MShop/Tabs/TabCoins");
        }

        static void Click(string path)
        {
            // The half second lets the click's popup or wallet change appear before the caller
            // asserts.
            Send(path, "OnClick");
            Host.RunSeconds(0.5f);
        }

        /// <summary>
        /// Read on each access, so it gives the label's current text.
        /// </summary>
        static string Popup { get { return Host.Find("MenuInterfaceManager/WoodenBoard/Label").GetComponent<UILabel>().text; } }

        [Fact]
        public void APackOrTheDoublerBoughtWithoutAVerifiedSignatureCreditsNothing()
        {
            OpenCoinsTab();
            Host.RunSeconds(2);
            string screen = ScreenDump.Dump();
            for (int i = 1; i <= 6; i++) Assert.Contains(Coins + "Table/CoinRow" + i + "/ButtonBuy", screen);   // shown once the store lists prices
            Assert.Contains(Coins + "Table/CoinRow2/Price  label \"$1.99\"", screen);
            Assert.Contains(Coins + "Table/DoubleCoins/Description  label \"Double all coins you collect.\"", screen);
            try
            {
                // Unpaid (the store's answer when a test sets none), then paid: without a key no store signature verifies.
                foreach (string button in new[] { "CoinRow1/ButtonBuy", "CoinRow2/ButtonBuy", "DoubleCoins/ButtonBuy" })
                {
                    // The first button goes out with no result set. The second uses the 25000-coin
                    // pack id and the third the doubler id.
                    if (button != "CoinRow1/ButtonBuy") GoogleIAB.SetPurchaseResult(Paid(button.StartsWith("CoinRow2") ? "buy_25000_coins" : "double_coins"));
                    Click(Coins + "Table/" + button);
                    Assert.Equal("Purchase failed.", Popup);
                    Host.RunSeconds(2);
                }
                // After a relaunch, the wallet must still hold no coins and the doubler must be
                // off, with its buy button still offered.
                Relaunch();
                OpenCoinsTab();
                Assert.Equal(0, GameManager.localPlayer.wallet.TotalCoins);
                Assert.False(GameManager.localPlayer.wallet.DoubleCoinsEnabled);
                Host.RunSeconds(2);
                Assert.Contains(Coins + "Table/DoubleCoins/ButtonBuy", ScreenDump.Dump());
            }
            finally
            {
                GoogleIAB.SetPurchaseResult(null);
            }
        }

        static GooglePurchase Paid(string id)
        {
            // The product id gets the brasatia_ prefix both in productId and inside originalJson.
            // The state is Purchased and the signature is a fixed string.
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
            // The first fan page click pays 1000. A second click on it pays nothing, so after the
            // follow button the total is 2000.
            Assert.Equal("You got 1000 coins!", Popup);
            Click(free + "Facebook/Button");
            Click(free + "Twitter/Button");
            Host.RunSeconds(1);
            Assert.Equal(2000, GameManager.localPlayer.wallet.TotalCoins);

            Relaunch();
            OpenCoinsTab();
            // After a relaunch, the follow button pays nothing again. The fan page shows its
            // thank-you text and the follow row shows its check.
            Click(free + "Twitter/Button");
            Host.RunSeconds(1);
            Assert.Equal(2000, GameManager.localPlayer.wallet.TotalCoins);
            string screen = ScreenDump.Dump();
            Assert.Contains(free + "Facebook/Description  label \"Thanks for liking our page!\"", screen);
            Assert.Contains(free + "Twitter/Check", screen);
        }
    }
}
