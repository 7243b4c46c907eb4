/*
 * Drives the game from launch to its home menu, then through menus by sending button messages and
 * letting frames run. It checks the outcome through the screen dump's lines, component state and
 * game singletons. Each test builds on Launch, so it has its own prefs file and back office, and
 * Relaunch keeps that file across a second launch within one test. Shown filters the dump by path
 * prefix, and each test calls StartToHome before its first menu message. The tests cover the
 * settings panel and its credits, values an older save left in a plug-in's preferences file, the
 * quest screen's reset-all offer, and in-run quest banners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brasatia.statistics.core;
using brasatia.utils;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Home's credits, an older save's migration, the quest screen's reset and the in-run banners.</summary>
    public class HomeTests : Launch
    {
        /// <summary>
        /// Splits the dump into lines and keeps those starting with the prefix, compared ordinally.
        /// An empty result means nothing under that path is on screen, which is how the tests check
        /// that a panel is hidden.
        /// </summary>
        static string[] Shown(string pathPrefix)
        {
            return ScreenDump.Dump().Split('\n').Where(l => l.StartsWith(pathPrefix, StringComparison.Ordinal)).ToArray();
        }

        /// <summary>
        /// The five seconds of frames give the launch time to reach the home menu before any
        /// message is sent to it.
        /// </summary>
        void StartToHome()
        {
            Start();
            Host.RunSeconds(5);
        }

        [Fact]
        public void SettingsBringTheCreditsInScrollingAndTheArrowTakesThemOut()
        {
            StartToHome();
            Transform settings = Host.Find("MenuInterfaceManager/MHome/MSettings").transform;
            TweenPosition credits = Host.Find("MenuInterfaceManager/MHome/MSettings/ButtonCredits").GetComponent<TweenPosition>();
            // Settings is reached in two steps: the arrow message, half a second of frames, then
            // the settings message.
            Send("MHome", "onArrowButtonClicked");
            Host.RunSeconds(0.5f);
            Send("MHome", "onSettingsButtonClicked");
            Host.RunSeconds(1);
            // Once open, the settings panel sits at the origin and the credits' tween is running.
            Assert.Equal(Vector3.zero, settings.localPosition);
            Assert.True(credits.enabled);
            // The credits scroll upwards: one more second must raise their y by at least 1, and y
            // must stay at or below 600.
            float y = credits.transform.localPosition.y;
            Host.RunSeconds(1);
            Assert.InRange(credits.transform.localPosition.y, y + 1, 600);

            // A second arrow message closes settings, which stops the tween and moves the panel
            // back to y = 720.
            Send("MHome", "onArrowButtonClicked");
            Host.RunSeconds(1);
            Assert.False(credits.enabled);
            Assert.Equal(720f, settings.localPosition.y);
        }

        [Fact]
        public void AnOlderSavesCoinsAndLevelShowAfterTheFirstLaunch()
        {
            // Version 0.4.3 kept its values under its own key, in the preferences file its Java plug-in reads.
            PlayerPrefs.SetString("MIGRATION_SYSTEM_VERSION_KEY", "0.4.3");
            // EncryptedPrefs wraps the game assembly's PlayerPrefsAccessor, created by reflection
            // from its type name, with the older version's key, so the three values below are
            // written as that version wrote them.
            var oldPrefs = new EncryptedPrefs((UserPreferencesAccessor)Activator.CreateInstance(typeof(AppInit).Assembly.GetType("PlayerPrefsAccessor", true)), "4815162342" + Math.Log(123456789.0));
            oldPrefs.saveValue("PREF_PLAYER_TOTAL_COINS", 12345);
            oldPrefs.saveValue("PREF_PLAYER_XP", 3000);
            oldPrefs.saveValue("PREF_PLAYER_LEVEL", 7);
            // Save flushes the values to PrefsPath, a tab-separated file whose second and third
            // fields are the key and the value, as the Select below reads it.
            PlayerPrefs.Save();
            string androidPrefs = PrefsPath + ".xml";
            // Each line becomes a string element named by its key in an XML file beside the prefs
            // file, and ANDROID_PREFS_PATH points the next launch at that file.
            File.WriteAllLines(androidPrefs, File.ReadAllLines(PrefsPath).Select(l => l.Split('\t')).Select(f => "<string name=\"" + f[1] + "\">" + f[2] + "</string>"));
            Environment.SetEnvironmentVariable("ANDROID_PREFS_PATH", androidPrefs);
            try
            {
                // The relaunch, as a new process, reads the version key set above at init, so the
                // old values are migrated during this launch.
                Relaunch();
                StartToHome();
                Send("MHome", "onShopButtonClicked");
                Host.RunSeconds(1.5f);
                // The coin label pads to nine digits in groups of three, so 12345 shows as 000 012
                // 345, and level 7 shows as 07.
                Assert.Contains("MenuInterfaceManager/MShop/interfaceLevelCoins/m_labelCoins  label \"000 012 345\"", Shown("MenuInterfaceManager/MShop/interfaceLevelCoins/"));
                Assert.Contains("MenuInterfaceManager/MShop/interfaceLevelCoins/m_labelLevel  label \"07\"", Shown("MenuInterfaceManager/MShop/interfaceLevelCoins/"));
                Assert.Equal(3000, XpProgression.GetCurrentXP());
            }
            finally
            {
                // This runs in finally so that a failed assertion still clears the variable and
                // deletes the XML file before the next test.
                Environment.SetEnvironmentVariable("ANDROID_PREFS_PATH", null);
                File.Delete(androidPrefs);
            }
        }

        /// <summary>Skips each quest offered until none is left to offer.</summary>
        static void SkipEveryOfferedQuest()
        {
            // The loop ends only when the running list is empty, so any quest offered in place of
            // a skipped one is skipped as well.
            MissionManager missions = MissionManager.Instance;
            while (missions.questLog.RunningMissions.Count > 0) missions.skipMission(missions.questLog.RunningMissions.getMission(0));
        }

        [Fact]
        public void TheQuestScreenOffersTheResetOnlyOnceEveryQuestIsDone()
        {
            // Level 12 offers the hero purchase quests; the heroes' own quests come once they are bought.
            PlayerPrefsStore.SetInt("PREF_PLAYER_LEVEL", 12);
            StartToHome();
            // A paid skip slides the next quest in on the spare line, whose skip button stays off until it lands.
            GameManager.localPlayer.wallet.AddCoins(5000);
            Send("MHome", "onMissionsButtonClicked");
            Host.RunSeconds(1.5f);
            Send("MenuInterfaceManager/MQuest/m_quest1/m_skipButton", "OnClick");
            Host.RunSeconds(0.3f);
            // Right after the skip, the spare line's skip button still has its collider off.
            Assert.False(Host.Find("MenuInterfaceManager/MQuest/m_newQuest/m_skipButton").GetComponent<BoxCollider>().enabled);
            SkipEveryOfferedQuest();
            // With every level-12 quest skipped and both heroes bought, the relaunch offers the
            // heroes' own quests, and the reset panel must stay hidden while they remain.
            HeroRegistry.Instance.KnightData.IsBought = HeroRegistry.Instance.ArcherData.IsBought = true;
            Relaunch();
            StartToHome();
            Send("MHome", "onMissionsButtonClicked");
            Host.RunSeconds(1.5f);
            Assert.Empty(Shown("MenuInterfaceManager/MQuest/ResetAllPanel/"));

            // Once those are skipped too, going back and reopening the quest screen refreshes it:
            // the counter reads 22/22 and the reset button appears.
            SkipEveryOfferedQuest();
            Send("MQuest", "onBackButtonPressed");
            Host.RunSeconds(1.5f);
            Send("MHome", "onMissionsButtonClicked");
            Host.RunSeconds(1.5f);
            Assert.Contains("MenuInterfaceManager/MQuest/m_globalProgressionLabel  label \"22/22 quests\"", Shown("MenuInterfaceManager/MQuest/"));
            Assert.NotEmpty(Shown("MenuInterfaceManager/MQuest/ResetAllPanel/ButtonResetAll"));

            // Reset hides its panel within the frame Send runs and puts three quests back in the
            // running list.
            Send("MenuInterfaceManager/MQuest/ResetAllPanel/ButtonResetAll", "OnClick");
            Assert.Empty(Shown("MenuInterfaceManager/MQuest/ResetAllPanel/"));
            Assert.Equal(3, MissionManager.Instance.questLog.RunningMissions.Count);
        }

        [Fact]
        public void TwoQuestsFinishedInOneRunShowTwoBannersOneAfterTheOther()
        {
            StartToHome();
            Send("MHome", "onPressToPlayClicked");
            UntilRunning();
            // The runner is made invincible so the run lasts through the 20 seconds polled below.
            SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isRunnerInvincible = true;
            // DISTANCE and COIN events of 100 each, dispatched directly, finish one quest of each
            // kind within this run.
            StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.DISTANCE, -1, 100);
            StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.COIN, -1, 100);

            var banners = new List<string>();
            // Every quarter second for 20 seconds (80 × 0.25), the notification's description and
            // name labels are joined into one string. A string is kept only when it differs from
            // the last one kept, so banners holds distinct states in order, with "" meaning no
            // banner.
            for (int i = 0; i < 80; i++)
            {
                Host.RunSeconds(0.25f);
                string banner = string.Join(" ", Shown("MenuInterfaceManager/MInGameNotifications/").Where(l => l.Contains("/m_descriptionLabel ") || l.Contains("/mNameLabel ")));
                if (banners.Count == 0 || banners[banners.Count - 1] != banner) banners.Add(banner);
            }
            // Only quest banners count here. Their order shows the distance quest came before the
            // coins one, and the final empty state shows both left the screen.
            List<string> quests = banners.Where(b => b.Contains("/m_quest/")).ToList();
            Assert.Equal(2, quests.Count);
            Assert.Contains("Run 30 m in one run", quests[0]);
            Assert.Contains("Collect 100 coins in one run", quests[1]);
            Assert.Equal("", banners[banners.Count - 1]);
        }
    }
}
