/*
 * Shows the end-of-run "unlocked" screen for one object passed in through Item, which may be a
 * hero, a costume, a consumable or a game-over hint. showInterface plays a sound and calls
 * initItemUnlocked, which picks a view from the object's exact runtime type. For the hero, costume
 * and consumable cases it fills the item group (title, name, icon), and for heroes and consumables
 * it also posts an Open Graph unlock story. For a hint it fills the hint group, and Next then
 * leads to the screen the hint names. An object of any other type skips the screen at once.
 */
using System.Globalization;
using UnityEngine;

public class MGameOverItemUnlocked : MGameOverInterface
{
    // Common view
    [SerializeField] private UILabel m_labelTitle;

    // Item view
    [SerializeField] private UILabel m_labelItemTitle = null;

    [SerializeField] private UISprite m_spriteVanityItem = null;
    [SerializeField] private UISprite m_spriteOtherItem = null;
    [SerializeField] private UISprite m_slicedSpriteName = null;
    [SerializeField] private UILabel m_labelItemName = null;

    // Hint view
    [SerializeField] private UISprite m_spriteHint = null;

    [SerializeField] private UILabel m_labelHintDescription = null;

    [SerializeField] private UIImageButtonCustom m_buttonHintNext = null;
    [SerializeField] private UIImageButtonCustom m_buttonHintSpecial = null;

    [SerializeField] private UILabel m_labelHintNextButton = null;

	// Groups
    [SerializeField] private Transform m_groupItem = null;
    [SerializeField] private Transform m_groupHint = null;

    // Member variables
    private object		m_itemUnlocked;
    /// <summary>
    /// Holds a value only while the shown object is a GameOverHint; onNextButtonClicked reads it to
    /// choose where Next leads.
    /// </summary>
    private GameOverHint m_hint;

	// Public functions
    public object Item
    {
        set 
		{ 
			m_itemUnlocked = value; 
		}
    }

    public override void showInterface()
    {
        base.showInterface();

        // Play sound FX
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiItemNew, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1, 0.5f);

        initItemUnlocked();
    }

    public override void hideInterface()
    {
        base.hideInterface();
    }

	// Private functions
    private void initItemUnlocked()
    {
        // Cleared first so that a hint from an earlier showing cannot redirect onNextButtonClicked
        // when the current object is not a hint.
        this.m_hint = null;

        // Each test compares GetType() for equality, so a subclass of any of these types does not
        // match and falls through to the final else.
        if (m_itemUnlocked.GetType() == typeof(HeroData))
        {
            // The vanity atlas texture is loaded before m_spriteVanityItem gets its sprite name;
            // the costume branch, which draws on m_spriteOtherItem instead, does not load it.
            SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.vanityAtlas.loadTexture();

            string itemTitle = Localizer.Get("gameover.unlock.hero");
            string itemName  = (m_itemUnlocked as HeroData).DisplayName;
            string spriteKey = (m_itemUnlocked as HeroData).SelectedVanity.BigIconName;

            LabelUtility.SetText(m_labelTitle, Localizer.Get("gameover.congratulations"));
            // The name is upper-cased for display, while the share below title-cases a lower-cased
            // copy, e.g. "IRON KNIGHT" becomes "Iron Knight".
            setItemNameAndTitle(itemName.ToUpper(), itemTitle);

            m_spriteVanityItem.spriteName = spriteKey;
            m_spriteVanityItem.MakePixelPerfect();

            ObjectHelper.SetActive(m_spriteOtherItem.gameObject,    false);
            ObjectHelper.SetActive(m_groupHint.gameObject, false);

            FacebookShare.PostOpenGraphItem(this, FacebookShare.Unlock, FacebookShare.Hero, (m_itemUnlocked as HeroData).HeroKey, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(itemName.ToLower()), (m_itemUnlocked as HeroData).Description);
        }
        else if (m_itemUnlocked.GetType() == typeof(CostumeItem))
        {
            string itemTitle = Localizer.Get("gameover.unlock.armoryItem");
            string itemName  = (m_itemUnlocked as CostumeItem).DisplayName;
            string spriteKey = (m_itemUnlocked as CostumeItem).BigIconName;

            LabelUtility.SetText(m_labelTitle, Localizer.Get("gameover.congratulations"));
            setItemNameAndTitle(itemName, itemTitle);

            m_spriteOtherItem.spriteName = spriteKey;
            m_spriteOtherItem.MakePixelPerfect();

            ObjectHelper.SetActive(m_spriteVanityItem.gameObject, false);
            ObjectHelper.SetActive(m_groupHint.gameObject, false);
        }
        else if (m_itemUnlocked.GetType() == typeof(ConsumableItem))
        {
            SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.vanityAtlas.loadTexture();

            string itemTitle = Localizer.Get("gameover.unlock.inventoryItem.title");
            // Consumables get a generic localized message and the fixed "hint_screen_shop" sprite
            // rather than a per-item name and icon.
            string itemName  = Localizer.Get("gameover.unlock.inventoryItem.message");
            string spriteKey = "hint_screen_shop";

            LabelUtility.SetText(m_labelTitle, Localizer.Get("gameover.congratulations"));
            setItemNameAndTitle(itemName, itemTitle);

            m_spriteVanityItem.spriteName = spriteKey;
            m_spriteVanityItem.MakePixelPerfect();

            ObjectHelper.SetActive(m_spriteOtherItem.gameObject, false);
            ObjectHelper.SetActive(m_groupHint.gameObject, false);

            // One share is posted for each consumable offer whose ItemCount is 1, so several such
            // offers give several posts and none gives no post.
            for (int i = 0; i < SingletonMonoBehaviour<RunnerSingleton>.Instance.ConsumableOffers.Length; i++) 
            {
                ConsumableOffer item = SingletonMonoBehaviour<RunnerSingleton>.Instance.ConsumableOffers[i];

                if (item.ItemCount == 1)
                {
                    FacebookShare.PostOpenGraphItem(this, FacebookShare.Unlock, FacebookShare.Consumable, item.Key, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(item.DisplayName.ToLower()), item.Description);
                }
            }
        }
        else if (m_itemUnlocked.GetType() == typeof(GameOverHint))
        {
            SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.vanityAtlas.loadTexture();

            this.m_hint = m_itemUnlocked as GameOverHint;

            LabelUtility.SetText(m_labelTitle, Localizer.Get("gameover.new.hint"));

            m_labelHintDescription.text = this.m_hint.GetDescription();

            m_spriteHint.spriteName = this.m_hint.GetScreenName();
            m_spriteHint.MakePixelPerfect();

            // Shop, quests and donjon hints replace the Next button with the special button,
            // labelled from the "home." + hint id key; onNextButtonClicked then routes to the
            // matching screen.
            if (this.m_hint.Id.Equals(GameOverHint.ShopHintId) || this.m_hint.Id.Equals(GameOverHint.QuestsHintId) || this.m_hint.Id.Equals(GameOverHint.DonjonHintId))
            {
                LabelUtility.SetText(m_labelHintNextButton, Localizer.Get("home." + this.m_hint.Id));

                ObjectHelper.SetActive(m_buttonHintNext.gameObject, false);
                ObjectHelper.SetActive(m_buttonHintSpecial.gameObject, true);
            }
            else
            {
                ObjectHelper.SetActive(m_buttonHintNext.gameObject, true);
                ObjectHelper.SetActive(m_buttonHintSpecial.gameObject, false);
            }

            ObjectHelper.SetActive(m_spriteOtherItem.gameObject, false);
            ObjectHelper.SetActive(m_groupItem.gameObject, false);
        }
        else
        {
            // Nothing can be shown for this object, so the screen advances straight away; m_hint
            // is still null here, so the call goes to the game-over Next handler.
            onNextButtonClicked();
        }
    }

    private void setItemNameAndTitle(string iName, string iTitle)
    {
        LabelUtility.SetText(m_labelItemTitle, iTitle);

        m_labelItemName.text = iName;

        // Only the x scale changes: the sliced sprite's outer width plus the title label's width
        // (finalSize.x times its x scale), e.g. 20 + 5 × 24 = 140. The title is set first so that
        // finalSize reflects the new text.
        m_slicedSpriteName.transform.localScale = new Vector3(m_slicedSpriteName.GetAtlasSprite().outer.width + (m_labelItemTitle.finalSize.x * m_labelItemTitle.transform.localScale.x), m_slicedSpriteName.transform.localScale.y,m_slicedSpriteName.transform.localScale.z);
    }

    // Callback event
    private void onShopButtonClicked()
    {
        SingletonMonoBehaviour<ApplicationManager>.Instance.goToMenu(MenuConstants.MenuEntryPoint.SHOP);        
    }

    private void onNextButtonClicked()
    {
        // No hint means an item was shown, so control returns to the game-over flow.
        if (this.m_hint == null) 
        {
            SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.onNextButtonPressed();
            return;
        }

        if (this.m_hint.Id.Equals(GameOverHint.ShopHintId))
        {
            SingletonMonoBehaviour<ApplicationManager>.Instance.goToMenu(MenuConstants.MenuEntryPoint.SHOP);
        }
        else if (this.m_hint.Id.Equals(GameOverHint.QuestsHintId))
        {
            SingletonMonoBehaviour<ApplicationManager>.Instance.goToMenu(MenuConstants.MenuEntryPoint.QUEST);
        }
        else if (this.m_hint.Id.Equals(GameOverHint.DonjonHintId))
        {
            SingletonMonoBehaviour<ApplicationManager>.Instance.goToDonjonLobby();
        }
        else
        {
            // Hints other than shop, quests and donjon behave like an item and just continue the
            // game-over flow.
            SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.onNextButtonPressed();
        }
    }
}
