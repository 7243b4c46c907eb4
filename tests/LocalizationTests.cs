using UnityEngine;
using Xunit;

namespace Tests
{
    public class LocalizationTests : Launch
    {
        [Fact]
        public void LaunchShowsTheDeviceLanguagesTextsFromResources()
        {
            Start();
            Host.RunSeconds(1);

            Assert.Equal("en_US", Localization.Translations.CurrentLanguage);
            Assert.Contains("m_labelMessage  label \"Loading tip ", ScreenDump.Dump());
            Assert.Equal("Coins: 2 x 40  Guards: 3", Localizer.Get("gameover.score", "2 x 40", 3));
        }

        [Fact]
        public void ALanguageWithoutTextsFallsBackToEnglish()
        {
            Localization.Translations.CurrentLanguage = "fr_FR";

            Assert.Equal("en_US", Localization.Translations.CurrentLanguage);
            Assert.Equal("Quit", Localizer.Get("popup.quit.game.title"));
        }
    }
}
