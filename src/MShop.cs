/*
 * Runs the shop screen and switches between its tab panels by their checkbox state. showInterface
 * loads the vanity atlas and wall background, refreshes the heroes and inventory panels, selects
 * the heroes tab, hides the follow camera, fades to the shop music and opens the doors.
 * hideInterface unloads both textures again.
 */
using UnityEngine;

/// <summary>
/// Classe principale de l'interface boutique.
/// La boutique se divise en trois :
/// -Les skins (acheter de l'equipement)
/// -L'inventaire (les consumables)
/// -Le tab de monnaie (les écrins)
/// </summary>

public class MShop : MInterface
{
    public MShopHeroes interfaceHeroes;

    public MShopInventory interfaceInventory;

    public MShopCoins interfaceCoins;

    public MShopLevelCoins interfaceLevelCoins;

    /// <summary>
    /// Tab panel last selected; null until the first onShopInterfaceClicked.
    /// </summary>
    private MShopInterface m_currentShopInterface;




    public override void showInterface()
    {
        ZaltevikTextureManager.Instance.vanityAtlas.loadTexture();

        ZaltevikTextureManager.Instance.loadTextureRessourceArray(ZaltevikTextureManager.Instance.wallBackground);

        base.showInterface();

        this.interfaceHeroes.updateShopInterface();
        this.interfaceInventory.updateInventory();

        // The heroes checkbox is cleared and its click handler run before onHeroesClicked reads
        // its checked state.
        this.interfaceHeroes.checkBox.isChecked = false;
        this.interfaceHeroes.checkBox.OnClick();

        this.onHeroesClicked();

        ObjectHelper.SetActive(GameManager.CameraFollow.gameObject, false);
        this.interfaceLevelCoins.updateLevelCoins();

        SingletonMonoBehaviour<AudioManager>.Instance.FadeToMusic(SoundEventNames.MusicShop, AudioManager.AudioClipMode.LOOP, 0.7f, 1f);

        MenuInterfaceManager.Instance.Doors.openDoors(0.5f, null);
    }

    public override void hideInterface()
    {
        base.hideInterface();
        ZaltevikTextureManager.Instance.vanityAtlas.unloadTexture();
        ZaltevikTextureManager.Instance.unloadTextureRessourceArray(ZaltevikTextureManager.Instance.wallBackground);
    }

    void onHeroesClicked()
    {
        this.onShopInterfaceClicked(interfaceHeroes);
    }

    void onInventoryClicked()
    {
        this.onShopInterfaceClicked(interfaceInventory);
    }

    void onCoinsClicked()
    {
        this.onShopInterfaceClicked(interfaceCoins);
        // Runs even when coins was already the current tab, although the switch above then did
        // nothing.
        this.interfaceCoins.onTabCoinsClicked();
    }

    /// <summary>
    /// Re-selecting the current tab does nothing, also on a reopened shop where heroes is still
    /// current. The old panel is hidden only if its checkbox is now unchecked, and the new one
    /// shown only if its checkbox is checked.
    /// </summary>
    private void onShopInterfaceClicked(MShopInterface iShopInterface)
    {
        if (m_currentShopInterface == iShopInterface)
        {
            return;
        }

        if (m_currentShopInterface != null)
        {
            if (!m_currentShopInterface.checkBox.isChecked)
            {
                m_currentShopInterface.hideInterface();
            }
        }

        m_currentShopInterface = iShopInterface;
        
        if (m_currentShopInterface.checkBox.isChecked)
        {
            m_currentShopInterface.showInterface();
        }
    }

    void onBackButtonPressed()
    {
        MenuInterfaceManager.Instance.showMenu(MenuInterfaceManager.Instance.menuInterfaceHome, true);
    }
}
