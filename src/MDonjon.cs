/*
 * Drives the dungeon menu screen, switching between its lobby, connection, game creation, summary
 * and progression panels and the shared background, common panel and back button. Showing the
 * screen opens the menu doors, loads its texture atlases and hides every panel. Hiding it clears
 * the Facebook friend lists and unloads the same atlases. Each show method activates one panel and
 * hides others, and onBackButtonPressed picks a destination from whichever panel is active.
 */
using UnityEngine;

public class MDonjon : MInterface
{
    public MDonjonLobby donjonLobby;

    public MDonjonCreateGame donjonCreateGame;

    public MDonjonSummary donjonSummary;

    public MDonjonConnexion donjonConnexion;

    public MDonjonProgressionInterface donjonProgression;

    [SerializeField]
    private Transform m_donjonCommon;

    [SerializeField]
    private Transform m_donjonBackButton;

    [SerializeField]
    private Transform m_donjonBackground;

	[SerializeField]
	private Transform m_babyKing;
	
    public override void showInterface()
    {
        base.showInterface();

		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.Doors.openDoors(0.25f, null);

        loadTextures();
        donjonCreateGame.hideInterface();
        donjonConnexion.hideInterface();
        donjonLobby.hideInterface();
        donjonSummary.hideInterface();
        donjonProgression.hideInterface(false);
    }

    /// <summary>
    /// Kept in step with hideInterface, which unloads exactly these atlases. On low-memory devices,
    /// the animation atlas is loaded too.
    /// </summary>
    public static void loadTextures()
    {
        ZaltevikTextureManager.Instance.loadTextureRessourceArray(ZaltevikTextureManager.Instance.livingRoomAtlasArray);
        ZaltevikTextureManager.Instance.vanityAtlas.loadTexture();
        if (ZaltevikTextureManager.IsUsingLowMemoryDevice)
        {
            ZaltevikTextureManager.Instance.animAtlas.loadTexture();
        }
    }

    public override void hideInterface()
    {
        base.hideInterface();
        donjonCreateGame.createGameFacebook.clearFriendsAndPlayersArrays();
        ZaltevikTextureManager.Instance.unloadTextureRessourceArray(ZaltevikTextureManager.Instance.livingRoomAtlasArray);
        ZaltevikTextureManager.Instance.vanityAtlas.unloadTexture();
        if (ZaltevikTextureManager.IsUsingLowMemoryDevice)
        {
            ZaltevikTextureManager.Instance.animAtlas.unloadTexture();
        }
    }

    public void showLobby()
    {
        showCommon();
        // Without a server account, the lobby shows its empty state instead.
        if (GameManager.localPlayer.hasServerAccount())
        {
            donjonLobby.showInterface();
        }
        else
        {
            donjonLobby.showEmptyLobby();
        }
        donjonConnexion.hideInterface();
        donjonCreateGame.hideInterface();
        donjonSummary.hideInterface();
    }

    public void showCreateGame()
    {
        showCommon();
        donjonCreateGame.showInterface();
        donjonConnexion.hideInterface();
        donjonLobby.hideInterface();
        donjonSummary.hideInterface();
    }

    public void showSummary(DonjonChallengeProvider donjonChallengeProvider)
    {
		// The summary keeps the background but hides the common panel and back button, so no back
		// navigation is offered from it.
		ObjectHelper.SetActive(m_donjonBackground.gameObject, true);
        donjonSummary.showSummaryInterface(donjonChallengeProvider);
		ObjectHelper.SetActive(m_donjonCommon.gameObject, false);
		ObjectHelper.SetActive(m_donjonBackButton.gameObject, false);

        donjonConnexion.hideInterface();
        donjonLobby.hideInterface();
        donjonCreateGame.hideInterface();
    }

    public void showProgression(DonjonChallengeResult donjonChallenge, MDonjonProgressController controller)
    {
        // Progression is shown without touching the lobby or the shared background, common panel
        // and back button.
        donjonProgression.showInterface(donjonChallenge, controller);
        donjonCreateGame.hideInterface();
        donjonConnexion.hideInterface();
        donjonSummary.hideInterface();
    }

    public void showCommon()
    {
		ObjectHelper.SetActive(m_donjonBackground.gameObject, true);
		ObjectHelper.SetActive(m_donjonCommon.gameObject, true);
		ObjectHelper.SetActive(m_donjonBackButton.gameObject, true);
		// The baby king is activated here, and hideCommon leaves it unchanged.
		ObjectHelper.SetActive(m_babyKing.gameObject, true);
    }

    public void hideCommon()
    {
		ObjectHelper.SetActive(m_donjonBackground.gameObject, false);
		ObjectHelper.SetActive(m_donjonCommon.gameObject, false);
		ObjectHelper.SetActive(m_donjonBackButton.gameObject, false);
    }

    /// <summary>
    /// The checks run in order and the first active panel decides. The lobby returns home, and the
    /// connection panel returns home when a server account exists and otherwise goes to the lobby.
    /// Create game handles back itself, and when none of these three is active the press does
    /// nothing.
    /// </summary>
    private void onBackButtonPressed()
    {
        if (ObjectHelper.GetActive(donjonLobby.gameObject))
        {
			SingletonMonoBehaviour<ApplicationManager>.Instance.backToHome();
        }
        else if (ObjectHelper.GetActive(donjonConnexion.gameObject))
        {
            if (GameManager.localPlayer.hasServerAccount())
            {
				SingletonMonoBehaviour<ApplicationManager>.Instance.backToHome();
            }
            else
            {
                showLobby();
            }
        }
        else if (ObjectHelper.GetActive(donjonCreateGame.gameObject))
        {
            donjonCreateGame.onBackButtonPressed();
        }
    }
}
