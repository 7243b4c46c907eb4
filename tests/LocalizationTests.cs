/*
 * Checks which language the game picks at launch and that its texts and formatted strings come
 * from the English resources.
 */
using System;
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

            // With no locale set, English loads and the loading tip label is shown.
            Assert.Equal("en_US", Localization.Translations.CurrentLanguage);
            Assert.Contains("m_labelMessage  label \"Loading tip ", ScreenDump.Dump());
            // Arguments fill the score text's placeholders in order: "2 x 40", then 3.
            Assert.Equal("Coins: 2 x 40  Guards: 3", Localizer.Get("gameover.score", "2 x 40", 3));
        }

        [Fact]
        public void UnderAFrenchLocaleTheGameAsksForFrenchAndFallsBackToEnglishWithoutItsTexts()
        {
            // Set for the whole process and cleared in the finally, so later tests launch under
            // the default locale.
            Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
            try
            {
                Start();
                Host.RunSeconds(5);
                // The device is read as French, yet the translations stay English, so the quit
                // popup's title is "Quit".
                Assert.Equal("fr_FR", Localizer.GetDeviceLanguage());
                Assert.Equal("en_US", Localization.Translations.CurrentLanguage);
                Host.Key(KeyCode.Escape);
                Host.Frame();
                Assert.Contains("MenuInterfaceManager/PopupYesNo(Clone)/m_labelTitle  label \"Quit\"", ScreenDump.Dump());
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", null);
            }
        }
    }
}
