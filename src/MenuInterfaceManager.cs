/*
 * Singleton that owns the menu screens, the transition doors and the popups. Screens are changed
 * through showMenu, which can close the doors first and then hides the previous screen before
 * showing the new one. Popups are either the wooden board in the scene, shown with the black
 * background, or copies of the reward and yes/no prefabs that report back through onPopupClosed;
 * PopupShowing tracks both kinds. enableInteractions switches a BoxCollider on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MenuInterfaceManager : SingletonMonoBehaviour<MenuInterfaceManager>
{
	/// <summary>
	/// NONE hides the board's button. BUTTON_OK closes the popup on click, and BUTTON_QUIT quits
	/// the application.
	/// </summary>
	public enum PopupButton {
		NONE,
		BUTTON_OK,
		BUTTON_QUIT
	}
	
    public MIntro menuInterfaceIntro;
    public MHome menuInterfaceHome;
    public MShop menuInterfaceShop;
    public MQuest menuInterfaceQuest;
    public MLeaderboard menuInterfaceLeaderboard;
    public MGame menuInterfaceGame;
    public MGameOver menuInterfaceGameOver;
	public MPause menuInterfacePause;
	public MDonjon menuInterfaceDonjon;
	public MCountDown menuCountDown;
	public MGameOverMiniGame menuInterfaceGameOverMiniGame;
	public MInGameNotifications menuIngameNotifications;
	
	[SerializeField] private TransitionDoors m_transitionDoors;
	[SerializeField] private UIPanel m_panelBlackBackground;
	public UIPanel panelWhiteBackground;
	[SerializeField] private UIPanel m_woodenBoardPanel;
    [SerializeField] private UILabel labelWoodBoardPopup;
    [SerializeField] private UIImageButtonCustom m_buttonPopup;
	[SerializeField] private UILabel m_labelButtonPopup;
	
	[SerializeField] private Transform m_popupReward;
	[SerializeField] private Transform m_popupYesNo;
	
	/// <summary>
	/// Static texture loader for profile pictures, used by the leaderboard rows.
	/// </summary>
	public static TextureLoader avatarCache = new TextureLoader();
	
    private List<MInterface> mMenuInterfaces = new List<MInterface>();
    private MInterface mLastDisplayedInterface;
	
	private bool mQuitOnPopupButtonClick;
	
	private BoxCollider mBoxCollider;
	private bool mPopupIsVisible;
	
	public TransitionDoors Doors {
		get {
			return m_transitionDoors;
		}
	}
	
	public MInterface CurrentInterface {
		get {
			return mLastDisplayedInterface;
		}
	}
	
	public bool PopupShowing {
		get { return mPopupIsVisible; }
		private set { mPopupIsVisible = value; }
	}
    
    public override void Awake() {
        base.Awake();
        
        // Only these nine screens are registered, so Start does not hide the countdown, mini-game
        // game-over or notification screens.
        mMenuInterfaces.Add(menuInterfaceIntro);
        mMenuInterfaces.Add(menuInterfaceHome);
        mMenuInterfaces.Add(menuInterfaceShop);
        mMenuInterfaces.Add(menuInterfaceQuest);
        mMenuInterfaces.Add(menuInterfaceLeaderboard);
        mMenuInterfaces.Add(menuInterfaceGame);
        mMenuInterfaces.Add(menuInterfaceGameOver);
		mMenuInterfaces.Add(menuInterfacePause);
		mMenuInterfaces.Add(menuInterfaceDonjon);
		
		mBoxCollider = GetComponent<BoxCollider>();
    }
    
    void Start() {
        foreach (MInterface menuInterface in mMenuInterfaces) {
            // Fields left empty in the inspector are skipped.
            if (menuInterface != null) {
                menuInterface.hideInterface();
            }
        }
	}

    public void showMenu(MInterface iMenuInterface, bool iUseDoorTransitions) {
        showMenu(iMenuInterface, iUseDoorTransitions, null);
    }

    public void showMenu(MInterface iMenuInterface, bool iUseDoorTransitions, Action onDoorClosed) {
        // The doors close only when transitions are requested and the doors are not already
        // closed. onDoorClosed runs only on that path, after the new menu is shown; in the other
        // case it is never called.
        if (iUseDoorTransitions && m_transitionDoors.areClosed() == false) {
            m_transitionDoors.closeDoors(() => { displayMenu(iMenuInterface); if(onDoorClosed != null) { onDoorClosed(); } });
        }
        else {
            displayMenu(iMenuInterface);
        }
    }
    
    private void displayMenu(MInterface iMenuInterface) {
        // Hiding comes first, so passing the screen that is already shown hides it and then shows
        // it again.
        hideLastMenu();
        
        iMenuInterface.showInterface();
        
        mLastDisplayedInterface = iMenuInterface;
    }

    public void hideLastMenu() {
        if (mLastDisplayedInterface != null && mLastDisplayedInterface.isVisible()) {
            mLastDisplayedInterface.hideInterface();
        }
    }

    public void showPopup(string iLabel) {
        showPopup(iLabel, 1.5f, MenuInterfaceManager.PopupButton.NONE);
    }
    
    public void showPopup(string iLabel, float iDuration) {
        showPopup(iLabel, iDuration, MenuInterfaceManager.PopupButton.NONE);
    }
	
	public void showPopup(string iLabel, MenuInterfaceManager.PopupButton iPopupButton) {
        showPopup(iLabel, 1.5f, iPopupButton);
    }
	
	public void showPopup(string iLabel, float iDuration, MenuInterfaceManager.PopupButton iPopupButton) {
		PopupShowing = true;
		
		showBlackBackground();
        
        ObjectHelper.SetActive(m_woodenBoardPanel.gameObject, true);
		
		// With NONE the button is hidden and mQuitOnPopupButtonClick keeps its previous value.
		ObjectHelper.SetActive(m_buttonPopup.gameObject, iPopupButton != MenuInterfaceManager.PopupButton.NONE);
		
		if(iPopupButton == MenuInterfaceManager.PopupButton.BUTTON_OK) {
			m_labelButtonPopup.text = Localizer.Get("common.ok");
			mQuitOnPopupButtonClick = false;
		} else if(iPopupButton == MenuInterfaceManager.PopupButton.BUTTON_QUIT) {
			m_labelButtonPopup.text = Localizer.Get("common.quit");
			mQuitOnPopupButtonClick = true;
		}
		
		labelWoodBoardPopup.text = iLabel;
		
		// A button choice other than NONE keeps the board open until it is clicked. NONE with a
		// duration of 0 or less keeps it until hidePopup is called. For example, showPopup(text)
		// hides itself after 1.5 seconds.
		if(iPopupButton == MenuInterfaceManager.PopupButton.NONE && iDuration > 0.0f) {
        	StartCoroutine(hidePopup(iDuration));
		}
    }
	
	public void showComingSoonPopup() {
        showPopup(Localizer.Get("common.comingSoon"), 1.5f);
    }
    
    private void onPopupButtonClicked() {
		if(mQuitOnPopupButtonClick) {
			Application.Quit();
		} else {
			hidePopup();
		}
    }

    public void hidePopup() {
		PopupShowing = false;
		
		// Also hides the shared black background, even when a screen such as the pause menu showed
		// it.
		hideBlackBackground();
        
        ObjectHelper.SetActive(m_woodenBoardPanel.gameObject, false);
    }
    
    /// <summary>
    /// Timers are not cancelled: each one calls hidePopup when it runs out, even if a newer popup
    /// is showing by then.
    /// </summary>
    private IEnumerator hidePopup(float iDelay) {
        yield return new WaitForSeconds(iDelay);
        
        hidePopup();
    }
    
    public void showBlackBackground() {
        ObjectHelper.SetActive(m_panelBlackBackground.gameObject, true);
    }
    
    public void hideBlackBackground() {
        ObjectHelper.SetActive(m_panelBlackBackground.gameObject, false);
    }
	
	public void showNotifications(bool visible) {
		ObjectHelper.SetActiveSelf(menuIngameNotifications.gameObject, visible);
	}
	
	public void showRewardPopup(string iTitle, string iDescription, int iCoinAmount) {
		PopupShowing = true;
		
		// The prefab copy is parented here and placed at z -80 with unit scale. PopupShowing is
		// cleared only when the copy calls onPopupClosed.
		Transform popupReward = (Transform)Instantiate(m_popupReward);
		popupReward.parent = transform;
		popupReward.localScale = Vector3.one;
		popupReward.localPosition = new Vector3(0, 0, -80);
		PopupReward popupRewardScript = popupReward.GetComponent<PopupReward>();
		popupRewardScript.init(iTitle, iDescription, iCoinAmount, onPopupClosed);
	}
	
	public void showQuitPopup(Action quitGameAction) {
		string title = Localizer.Get("popup.quit.game.title");
		string description = Localizer.Get("popup.quit.game.message");
		Action onYesClick = quitGameAction;
		// An empty lambda is used instead of null because PopupYesNo closes on No only when its No
		// callback is non-null.
		Action onNoClick = () => { return; };
		
		showYesNoPopup(title, description, onYesClick, onNoClick);
	}
	
	public void showYesNoPopup(string iTitle, string iDescription, Action iOnYesClicked, Action iOnNoClicked) {
		PopupShowing = true;
		
		Transform popupYesNo = (Transform)Instantiate(m_popupYesNo);
		popupYesNo.parent = transform;
		popupYesNo.localScale = Vector3.one;
		popupYesNo.localPosition = new Vector3(0, 0, -80);
		PopupYesNo popupYesNoScript = popupYesNo.GetComponent<PopupYesNo>();
		popupYesNoScript.init(iTitle, iDescription, iOnYesClicked, iOnNoClicked, onPopupClosed);
	}
	
	private void onPopupClosed() {
		PopupShowing = false;
	}
	
	public void enableInteractions(bool enabled) {
		// The logic is inverted: the collider is enabled exactly while interactions are disabled,
		// and areInteractionEnabled reads it the same way.
		mBoxCollider.enabled = !enabled;
	}
	
	public bool areInteractionEnabled() {
		return !mBoxCollider.enabled;
	}

    private void OnApplicationPause(bool paused) {
        // When the app comes back from the background, any wooden board popup and the black
        // background are hidden.
        if(paused == false) {
            hidePopup();
        }
    }
}
