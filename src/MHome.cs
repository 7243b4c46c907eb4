/*
 * Home menu screen. Showing it plays the top panel tween, opens the doors, fades in the home
 * music, frees run atlases on low-memory devices, adjusts the game-services button for the
 * platform, lays out the buttons and shows the account ids. An arrow button moves the top panel
 * between a down state, where tapping the play area starts a run, and an up state, which also
 * hosts the settings panel. Settings contains the volume sliders, a notification switch and a
 * scrolling credits label. Escape either offers to quit or folds the panel back. Quitting closes
 * the doors and waits a few frames before the application exits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using brasatia;

public class MHome : MInterface
{
	[SerializeField]
	private UIImageButtonCustom m_imageButtonArrow;

	[SerializeField]
	private Transform m_pressToPlayCollider;

	// Home
	[SerializeField]
	private TweenPosition m_tweenPositionInterfaceTopMenu;

	[SerializeField]
	private TweenPosition m_tweenPositionInterfaceTopPanel1;

	[SerializeField]
	private TweenPosition m_tweenPositionInterfaceTopPanel2;

	[SerializeField]
	private TweenPosition m_tweenPositionInterfaceTopMenuButtons;

	[SerializeField]
	private UISlider m_sliderMusic;

	[SerializeField]
	private UISlider m_sliderSound;

	[SerializeField]
	private TweenPosition m_tweenPositionNotificationSwitch;

	[SerializeField]
	private UILabel m_labelFacebookID;

	[SerializeField]
	private UILabel m_labelVersionNumber;
	
	[SerializeField]
	private UILabel m_labelVersionType;

	[SerializeField]
	private UISprite m_spriteGameCenter;

	[SerializeField]
	private Transform m_notificationButton;

	[SerializeField]
	private TweenPosition m_tweenPositionCredits;

	[SerializeField]
	private GameObject m_gameCenterButtonGo;

	[SerializeField]
	private UISprite m_gameCenterIcon;
	
	[SerializeField]
	private MHomeButtonsLayoutManager m_homeButtonsLayoutManager;

	/// <summary>
	/// Recomputed in onTopPanelAnimationOver from the panel's position. It decides whether a
	/// play-area tap or Escape starts, quits or folds.
	/// </summary>
	bool _isArrowDown;
	/// <summary>
	/// True only while the settings panel is open. The slider handlers ignore changes otherwise, so
	/// the values assigned in Start are not written back as volumes.
	/// </summary>
	bool _isTopSettingShow;

	private void Awake()
	{
		m_labelVersionNumber.text = BuildInfo.VersionNumber + BuildInfo.VersionIndex;
		
		// Release builds destroy the version-type label. Other builds show the app name there.
		if( BuildInfo.Current.versionType == BuildInfo.VersionType.RELEASE )
		{
			Object.Destroy(m_labelVersionType.gameObject);
		}
		else
		{
			m_labelVersionType.text = BuildInfo.Current.appName;
		}
	}
	
	private void updateUserID()
	{
		// Builds text such as "<facebook id>   |   <server id>". With only a server account, the
		// text starts with the separator. With neither account, it stays empty.
		string userIDString = string.Empty;
		
		if( GameManager.localPlayer.hasFacebookAccount() )
		{
			userIDString += GameManager.localPlayer.playerStatic.Facebook.FacebookId;
		}
		
		if( GameManager.localPlayer.hasServerAccount() )
		{
			userIDString += "   |   " + GameManager.localPlayer.playerStatic.ServerId;
		}
		
		m_labelFacebookID.text = userIDString;
	}

	//
	// Overrides
	//
	public override void showInterface()
	{
		base.showInterface();

		// Home
		m_tweenPositionInterfaceTopPanel1.Play(false);

		// Open Door
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.Doors.openDoors(0.75f, null);

		// Fades to the home music in looping mode.
		SingletonMonoBehaviour<AudioManager>.Instance.FadeToMusic( SoundEventNames.MusicHome, AudioManager.AudioClipMode.LOOP, 0.7f, 1f );
		ObjectHelper.SetActive(GameManager.CameraFollow.gameObject, true);
		ObjectHelper.SetActive(m_notificationButton.gameObject, false);
		
		// On low-memory devices, the animation, runner and transition atlases are freed while the
		// home screen is up.
		if( ZaltevikTextureManager.IsUsingLowMemoryDevice )
		{
			SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.animAtlas.unloadTexture();
			
			SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.unloadTextureRessourceArray( SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.runnerAtlasArray );
			SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.unloadTextureRessourceArray( SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.transitionAtlasArray );
		}
		
		// GameCenter button

		float xPos= UIManager.VirtualScreenSize.x*0.5f - m_spriteGameCenter.transform.localScale.x*0.5f;
		// Places the sprite at half the virtual width minus half its x scale, using the scale as
		// its width, so its right edge meets the screen edge.
		m_spriteGameCenter.transform.localPosition = new Vector3(xPos, m_spriteGameCenter.transform.localPosition.y, m_spriteGameCenter.transform.localPosition.z);
		
		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.HOME);
		

		// With game services off, the button is hidden. On Android, the icon and both button
		// states get the same sprite, so pressing shows no sprite change.
		if( GCManager.isEnabled() == false )
		{
			ObjectHelper.SetActive(m_gameCenterButtonGo.gameObject, false);
		}
		else
		{
			if( Application.platform == RuntimePlatform.Android )
			{
				UIImageButtonCustom buttonGC = m_gameCenterButtonGo.GetComponent<UIImageButtonCustom>();
				
				if( GCManager.IsAmazonGameCircle )
				{
					m_gameCenterIcon.spriteName = "common_picto_game_circle";
					buttonGC.normalSprite = "common_picto_game_circle";
					buttonGC.pressedSprite = "common_picto_game_circle";
				}
				else
				{
					m_gameCenterIcon.spriteName = "common_picto_google_game";
					buttonGC.normalSprite = "common_picto_google_game";
					buttonGC.pressedSprite = "common_picto_google_game";
				}
				
				m_gameCenterIcon.MakePixelPerfect();
			}
		}

		// doLayout skips inactive buttons, so it runs after the active states above are final.
		m_homeButtonsLayoutManager.doLayout();
		updateUserID();
		PendingRewards.CheckAndDisplayPendingRewards();
	}
	
	//
	// Start
	//
	private void Start()
	{
		// Notifications count as enabled when no preference is stored. The switch tween is played
		// to match the stored value.
		bool notificationEnabled = PlayerPrefsStore.GetBool("PREF_NOTIFICATIONS_ENABLED", true);
		setNotificationEnabled(notificationEnabled);
		
		m_sliderMusic.sliderValue = SingletonMonoBehaviour<AudioManager>.Instance.MusicVolume;
		m_sliderSound.sliderValue = SingletonMonoBehaviour<AudioManager>.Instance.SoundVolume;
		
		RunnerStateManager.SetState(RunnerStates.Init);

		//
		// Automatica account connection
		//
		if( GCManager.IsAndroidGameCenter )
		{
			// On Android game services, sign-in starts automatically only if a past connection was
			// recorded. On other setups it is always attempted.
			bool isGPGConnected = PlayerPrefsStore.GetBool("isGPGConnectedInPast", false);
			
			if( isGPGConnected == true )
			{
				GCManager.StartAuthenticationIfNeeded();
			}
		}
		else
		{
			GCManager.StartAuthenticationIfNeeded();
		}
	}
	
	//
	// Event handler
	//
	private void onSliderMusicChanged()
	{
		// Ignores changes unless the settings panel is open.
		if( !_isTopSettingShow )
		{
			return;
		}
		
		SingletonMonoBehaviour<AudioManager>.Instance.MusicVolume = m_sliderMusic.sliderValue;
		
		// Moving the slider while music is muted unmutes it. The home music then starts if no
		// source for it exists, or its volume is refreshed if one does.
		if( SingletonMonoBehaviour<AudioManager>.Instance.MusicMuted )
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Unmute(AudioManager.AudioClipType.MUSIC);
			
			AudioManager.GameAudioSource source = SingletonMonoBehaviour<AudioManager>.Instance.Find( SoundEventNames.MusicHome );
			
			if( source == null )
			{
				SingletonMonoBehaviour<AudioManager>.Instance.Play( SoundEventNames.MusicHome, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.MUSIC, 0.7f );
			}
			else
			{
				source.updateVolume();
			}
		}
	}

	private void onSliderSoundChanged()
	{
		if( !_isTopSettingShow )
		{
			return;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.SoundVolume = m_sliderSound.sliderValue;
		
		if( SingletonMonoBehaviour<AudioManager>.Instance.SoundMuted )
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Unmute(AudioManager.AudioClipType.SOUND);
		}
	}

	private void onTopPanelAnimationOver()
	{
		// The arrow counts as down when panel1 rests at y 0 after rounding. Example: y 0.4 counts
		// as down, y 120 as up.
		_isArrowDown = Mathf.RoundToInt(m_tweenPositionInterfaceTopPanel1.position.y) == 0;
		
		if( _isArrowDown )
		{
			m_imageButtonArrow.normalSprite = "home_btn_round_down";
			m_imageButtonArrow.pressedSprite = "home_btn_round_down_pressed";
		}
		else
		{
			m_imageButtonArrow.normalSprite = "home_btn_round_up";
			m_imageButtonArrow.pressedSprite = "home_btn_round_up_pressed";
		}

		// Applies the new normal sprite immediately and resizes it to its pixel size.
		m_imageButtonArrow.target.spriteName = m_imageButtonArrow.normalSprite;
		m_imageButtonArrow.target.MakePixelPerfect();
	}
	
	private void onPressToPlayClicked()
	{
		// While the panel is up, a tap on the play area folds it back instead of starting a run.
		if( !_isArrowDown )
		{
			onArrowButtonClicked();
		}
		else
		{
			SingletonMonoBehaviour<ApplicationManager>.Instance.playStandardRun(false);
		}
	}

	private void onDonjonButtonClicked()
	{
		SingletonMonoBehaviour<ApplicationManager>.Instance.goToDonjonLobby();
	}

	private void onShopButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop, true);
	}

	private void onMissionsButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceQuest, true);
		
		if( BuildInfo.Current.versionType == BuildInfo.VersionType.DEBUG )
		{
			DiagnosticsHelper.ShowIntenseTextureUsage();
		}
	}


	private void onLeaderboardButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard, true);
	}

	private void onArrowButtonClicked()
	{
		// Down: the panel opens. Up: settings close first if open, otherwise the panel folds. The
		// menu buttons fold in both up cases.
		if( _isArrowDown )
		{
			m_tweenPositionInterfaceTopPanel1.Play(true);
		}
		else
		{
			if( _isTopSettingShow == true )
			{
				m_tweenPositionInterfaceTopMenu.Play(false);
				m_tweenPositionInterfaceTopPanel2.Play(false);
				
				_isTopSettingShow = false;
				ObjectHelper.SetActive(m_pressToPlayCollider.gameObject, true);
				m_tweenPositionCredits.enabled = false;

				// Volumes are saved only here, when the settings panel closes.
				SingletonMonoBehaviour<AudioManager>.Instance.saveAudioVolumes();
			}
			else
			{
				m_tweenPositionInterfaceTopPanel1.Play(false);
			}

			m_tweenPositionInterfaceTopMenuButtons.Play(false);
		}
	}

	private void onSettingsButtonClicked()
	{
		// The play-area collider is disabled so taps inside settings neither start a run nor fold
		// the panel.
		ObjectHelper.SetActive(m_pressToPlayCollider.gameObject, false);

		_isTopSettingShow = true;
		m_tweenPositionInterfaceTopPanel2.Play(true);
		m_tweenPositionInterfaceTopMenu.Play(true);
		m_tweenPositionCredits.enabled = true;
		resetCreditsLabel();

		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.SETTINGS);
	}

	private void resetCreditsLabel()
	{
		// The credits label starts at y -600 and its tween scrolls it to y 600, keeping x and z.
		float signedSize = 600;
		
		m_tweenPositionCredits.cachedTransform.localPosition = new Vector3(m_tweenPositionCredits.cachedTransform.localPosition.x, -signedSize, m_tweenPositionCredits.cachedTransform.localPosition.z);
		
		m_tweenPositionCredits.from = new Vector3(m_tweenPositionCredits.from.x, -signedSize, m_tweenPositionCredits.from.z);
		m_tweenPositionCredits.to = new Vector3(m_tweenPositionCredits.to.x, signedSize, m_tweenPositionCredits.to.z);
	}


	private void onNotificationSwitchClicked()
	{
		// Flips the stored preference. The switch tween plays forward for on and backward for off.
		bool notificationEnabled = PlayerPrefsStore.GetBool("PREF_NOTIFICATIONS_ENABLED", true);

		setNotificationEnabled(!notificationEnabled);
		
		PlayerPrefsStore.SetBool("PREF_NOTIFICATIONS_ENABLED", !notificationEnabled);
	}

	private void setNotificationEnabled(bool iEnabled)
	{
		m_tweenPositionNotificationSwitch.Play(iEnabled);
	}
	
	private void onChallengeButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showComingSoonPopup();
	}

	private void onAchievementsButtonClicked()
	{
		if ( !SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled )
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showComingSoonPopup();
		}
		else
		{
			// When this returns true, this press stops here and the achievements view is not
			// opened.
			if( GCManager.StartAuthenticationIfNeeded() )
			{
				return;
			}
			
			GCManager.ShowAchievements();
		}
	}

	private void onRankingButtonClicked()
	{
		if ( !SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled )
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showComingSoonPopup();
		}
		else
		{
			// Same rule as the achievements button: a true return ends this press before the
			// leaderboard is shown.
			if( GCManager.StartAuthenticationIfNeeded() )
			{
				return;
			}
			
			GCManager.ShowLeaderboardOnCurrentHero();
		}
	}

	public void Update()
	{
		// Escape is ignored while a popup is showing. With the arrow down it asks to quit,
		// otherwise it folds the panel.
		if(Input.GetKeyDown(KeyCode.Escape) && !SingletonMonoBehaviour<MenuInterfaceManager>.Instance.PopupShowing)
		{
			if (_isArrowDown)
			{
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showQuitPopup( closeDoorForQuit );
			}
			else
			{
				onArrowButtonClicked();
			}
		}
	}
	
	private void closeDoorForQuit()
	{
		// The doors close first, and quitGame runs as their completion callback.
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.Doors.closeDoors(quitGame);
	}
	
	private void quitGame()
	{
		StartCoroutine(waitOneFrameBeforeQuitting());
	}
	
	private IEnumerator waitOneFrameBeforeQuitting()
	{
		// Wait for menu door gizmo to be updated so when we come back from background, it appears closed.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		Application.Quit();
	}
}
