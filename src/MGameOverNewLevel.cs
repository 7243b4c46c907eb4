/*
 * Shows the level the player just reached at game over. showInterface writes the level, grants
 * starter items when the level is exactly 3, plays the level-up sound and posts a "reach level"
 * Open Graph story titled with the localized word plus the number. Next hands control back to the
 * game-over screen.
 */
using UnityEngine;
using System.Globalization;

public class MGameOverNewLevel : MGameOverInterface
{
    [SerializeField]
    private UILabel m_labelLevel;

    private void onNextButtonClicked()
    {       
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.onNextButtonPressed();
    }

    public override void showInterface()
    {
        base.showInterface();
        m_labelLevel.text = GameManager.localPlayer.playerStat.Level.ToString();

        // An exact match on 3, so one each of the four items is added whenever this screen is
        // shown at that level.
        if(GameManager.localPlayer.playerStat.Level == 3) 
		{
            SingletonMonoBehaviour<RunnerSingleton>.Instance.PotionXpItem.Add(1);
            SingletonMonoBehaviour<RunnerSingleton>.Instance.HeadStartItem.Add(1);
            SingletonMonoBehaviour<RunnerSingleton>.Instance.DeathCanonItem.Add(1);
            SingletonMonoBehaviour<RunnerSingleton>.Instance.ResurrectionItem.Add(1);
        }
        // Play sound FX
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiLevelNew, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1, 0.5f);

        FacebookShare.PostOpenGraphItem(this, FacebookShare.Reach, FacebookShare.Level, string.Empty, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Localizer.Get("gameover.levelUp.level").ToLower()) + " " + GameManager.localPlayer.playerStat.Level.ToString(), Localizer.Get("opengraph.reach_level.description", new object[] { GameManager.localPlayer.playerStat.Level }));
    }
}
