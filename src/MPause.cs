/*
 * Pause screen shown over a running game. Showing it adds the shared black background, a woosh
 * sound, gameplay music at 0.3, refreshed mute icons and the quest list, followed by a delayed
 * garbage collection and unload of unused assets. The button handlers toggle sound or music,
 * resume with music raised to 0.7, restart the run, or close the transition doors before hiding
 * and going home or to the quest menu.
 */
using UnityEngine;
using System.Collections;

public class MPause : MInterface
{
    [SerializeField] private UISprite m_spriteMusic;
    [SerializeField] private UISprite m_spriteSound;

    [SerializeField] private UIImageButtonCustom m_btnMusic;
    [SerializeField] private UIImageButtonCustom m_btnSound;
	
	[SerializeField] private MQuestLine m_quest1;
	[SerializeField] private MQuestLine m_quest2;
	[SerializeField] private MQuestLine m_quest3;
	
	[SerializeField] private Transform m_allQuestFinshedPanel;

    /// <summary>
    /// Sprite names for the music and sound icons and for the button frame in its normal and muted
    /// states; updateMusicAndSoundSprites chooses from each pair.
    /// </summary>
    private string mMusicSprite = "common_picto_music";
    private string mMusicSpriteMute = "common_picto_music_mute";
    private string mSoundSprite = "common_picto_sound";
    private string mSoundSpriteMute = "common_picto_sound_mute";

    private string mButtonNormalSprite = "common_btn_blue_border";
    private string mButtonMuteSprite = "common_btn_disabled_border";

    public override void showInterface() {
        base.showInterface();

        MenuInterfaceManager.Instance.showBlackBackground();

        AudioManager.Instance.Play(SoundEventNames.UiWoosh2, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
        RestartGamePlayMusic(0.3f);

        updateMusicAndSoundSprites();
        
        updateQuests();
        
        StartCoroutine(waitBeforeGarbageCollector());
    }
    
    private IEnumerator waitBeforeGarbageCollector() {
        // The collection and asset unload run 0.2 seconds after the screen is shown instead of in
        // the same frame.
        yield return new WaitForSeconds(0.2f);
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public override void hideInterface() {
        base.hideInterface();

        // The black background is shared with popups, so hiding this screen also removes it from
        // any popup that is still showing.
        MenuInterfaceManager.Instance.hideBlackBackground();
    }

    /// <summary>
    /// The gameplay loop is started at volume 0 only if it is not already playing, then faded to
    /// iVolume. A fresh start and a running track both reach the target this way: 0.3 while paused,
    /// 0.7 on resume.
    /// </summary>
    public static void RestartGamePlayMusic(float iVolume) {
        if(AudioManager.Instance.IsPlaying(SoundEventNames.MusicGameplay) == false) {
            AudioManager.Instance.Play(SoundEventNames.MusicGameplay, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.MUSIC, 0.0f);
        }

        AudioManager.Instance.FadeVolume(SoundEventNames.MusicGameplay, iVolume, 1.0f);
    }

    private void updateMusicAndSoundSprites() {
        m_spriteMusic.spriteName = AudioManager.Instance.MusicMuted ? mMusicSpriteMute : mMusicSprite;
        // Both normalSprite and the target's current sprite are set, so the frame changes at once
        // and also keeps the right look when the button falls back to its normal state.
        m_btnMusic.normalSprite = AudioManager.Instance.MusicMuted ? mButtonMuteSprite : mButtonNormalSprite;
        m_btnMusic.target.spriteName = AudioManager.Instance.MusicMuted ? mButtonMuteSprite : mButtonNormalSprite;
        m_spriteMusic.MakePixelPerfect();
        m_btnMusic.target.MakePixelPerfect();

        m_spriteSound.spriteName = AudioManager.Instance.SoundMuted ? mSoundSpriteMute : mSoundSprite;
        m_btnSound.normalSprite = AudioManager.Instance.SoundMuted ? mButtonMuteSprite : mButtonNormalSprite;
        m_btnSound.target.spriteName = AudioManager.Instance.SoundMuted ? mButtonMuteSprite : mButtonNormalSprite;
        m_spriteSound.MakePixelPerfect();
        m_btnSound.target.MakePixelPerfect();
    }

    private void onButtonSoundClicked() {
        if(AudioManager.Instance.SoundMuted) {
            AudioManager.Instance.Unmute(AudioManager.AudioClipType.SOUND);
        }
        else {
            AudioManager.Instance.Mute(AudioManager.AudioClipType.SOUND);
        }

        updateMusicAndSoundSprites();
    }

    private void onButtonMusicClicked() {
        if(AudioManager.Instance.MusicMuted) {
            AudioManager.Instance.Unmute(AudioManager.AudioClipType.MUSIC);
            // Unmuting brings the track back to the pause volume of 0.3.
            RestartGamePlayMusic(0.3f);
        }
        else {
            AudioManager.Instance.Mute(AudioManager.AudioClipType.MUSIC);
        }

        updateMusicAndSoundSprites();
    }

    private void onButtonHomeClicked() {
        // Hiding and going home wait until the doors have closed, through
        // onDoorsClosedOnTheWayHome.
        MenuInterfaceManager.Instance.Doors.closeDoors(onDoorsClosedOnTheWayHome);
    }
    
    private void onDoorsClosedOnTheWayHome() {
        hideInterface();
        ApplicationManager.Instance.backToHome();
    }
    
    private void onButtonRetryClicked() {
        // The intro screen is shown before the run restarts, and the pause screen is hidden last.
        MenuInterfaceManager.Instance.menuInterfaceIntro.showInterface(true, false);

        InGameManager.Instance.restartRun();

        hideInterface();
    }

    private void onButtonResumeClicked() {
        AudioManager.Instance.Play(SoundEventNames.UiWoosh1, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
        RestartGamePlayMusic(0.7f);

        MGame mGame = MenuInterfaceManager.Instance.menuInterfaceGame;
        // Resumes through the game screen held by MenuInterfaceManager, then hides the pause
        // screen.
        mGame.resume();

        hideInterface();
    }
	
	private void onGoToQuestsButtonClicked() {
		MenuInterfaceManager.Instance.Doors.closeDoors(onDoorsClosedOnTheWayToQuests);
	}
	
	/// <summary>
	/// Same door pattern as going home, but the menu opens at the quest entry point.
	/// </summary>
	private void onDoorsClosedOnTheWayToQuests() {
		hideInterface();
        ApplicationManager.Instance.goToMenu(MenuConstants.MenuEntryPoint.QUEST, true);
	}
	
	/// <summary>
	/// When all proposed missions are done, the three quest lines are hidden and the finished panel
	/// shown. Otherwise quest lines 0 to 2 are filled in and the finished panel is hidden.
	/// </summary>
	private void updateQuests() {
		if(MissionManager.Instance.getGlobalProgression().IsComplete()) {
			ObjectHelper.SetActive(m_quest1.gameObject, false);
			ObjectHelper.SetActive(m_quest2.gameObject, false);
			ObjectHelper.SetActive(m_quest3.gameObject, false);
			ObjectHelper.SetActive(m_allQuestFinshedPanel.gameObject, true);
		} else {
			ObjectHelper.SetActive(m_allQuestFinshedPanel.gameObject, false);
			m_quest1.showMissionLogQuest(0, false, null);
			m_quest2.showMissionLogQuest(1, false, null);
			m_quest3.showMissionLogQuest(2, false, null);
		}
    }
}
