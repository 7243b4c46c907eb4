/*
 * Checks the prefs store across a reload of its file and the settings the loader applies at
 * launch.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FoundationTests : Launch
    {
        [Fact]
        public void SavedValuesAreEncodedAndSurviveASecondLoadOfThePrefsFile()
        {
            PlayerPrefsStore.SetInt("PREF_PLAYER_TOTAL_COINS", 1234);
            PlayerPrefsStore.SetBool("PREF_MUSIC_MUTED", true);
            PlayerPrefsStore.SetString("PREF_PLAYER_FIRST_NAME", "Zoé");
            PlayerPrefsStore.SetFloat("PREF_SOUND_VOLUME", 0.25f);
            // Relaunch reloads the same file, so the values below are read back from disk.
            Relaunch();

            // The key name does not appear in the file text, so stored entries are encoded; each
            // of the four types still reads back, and a key never set returns its default 7.
            Assert.DoesNotContain("PREF_PLAYER_TOTAL_COINS", File.ReadAllText(PrefsPath));
            Assert.Equal(1234, PlayerPrefsStore.GetInt("PREF_PLAYER_TOTAL_COINS", 0));
            Assert.True(PlayerPrefsStore.GetBool("PREF_MUSIC_MUTED", false));
            Assert.Equal("Zoé", PlayerPrefsStore.GetString("PREF_PLAYER_FIRST_NAME", ""));
            Assert.Equal(0.25f, PlayerPrefsStore.GetFloat("PREF_SOUND_VOLUME", 1f));
            Assert.Equal(7, PlayerPrefsStore.GetInt("PREF_PLAYER_LEVEL", 7));
        }

        [Fact]
        public void LaunchRunsTheLoader()
        {
            Start();
            Host.RunSeconds(1);

            // One second after launch the loader has set 60 frames per second and created an
            // AudioManager.
            Assert.Equal(60, Application.targetFrameRate);
            Assert.NotNull(Object.FindObjectOfType(typeof(AudioManager)));
        }
    }
}
