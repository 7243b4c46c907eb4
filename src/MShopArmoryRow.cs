/*
 * Drives one costume row in the hero shop's armory list: it shows the item's name, price, lock,
 * owned or equipped state, and it handles buying and equipping that costume. initRow must run
 * first, because it stores the item and looks up the parent UITable that equipping later walks.
 * updateRow picks exactly one visual state, and updateAvailablePicto then sets the "available"
 * marker on its own. Buying spends coins, marks the item bought and goes straight into equipping.
 * Equipping refreshes every row in the same table, so only one row shows the check mark.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Globalization;
using brasatia.analytics;

public class MShopArmoryRow : MonoBehaviour
{
	[SerializeField]
	private UILabel	m_labelName;
	[SerializeField]
	private UILabel	m_labelPrice;
	[SerializeField]
	private UILabel	m_labelSelect;
	[SerializeField]
	private UILabel	m_labelDescription;

	[SerializeField]
	private UISprite				m_spriteCheck;
	[SerializeField]
	private UIImageButtonCustom		m_imageButtonBuy;
	[SerializeField]
	private UIImageButtonCustom		m_imageButtonEquip;

	[SerializeField]
	private UISprite				m_spriteCartouchePair;
	[SerializeField]
	private UISprite				m_spriteCartoucheImpair;
	[SerializeField]
	private UISprite				m_spriteCoin;
	[SerializeField]
	private UISprite				m_spritePadlock;
	[SerializeField]
	private UILabel					m_labelLevelLock;

	[SerializeField]
	private UISprite	m_spriteIcon;
	[SerializeField]
	private UISprite	m_spritePictoAvailable;
	[SerializeField]
	private TweenScale	m_tweenScaleDescription;

	/// <summary>
	/// The costume this row stands for; it is null until initRow is called, and every other method
	/// reads it.
	/// </summary>
	private CostumeItem	m_armoryItem;
	/// <summary>
	/// The table that holds all sibling rows; onButtonEquipClicked walks its children to refresh
	/// them.
	/// </summary>
	private UITable		m_uiTable;

	public void initRow(CostumeItem iArmoryItem)
	{
		// Assumes the row is parented directly under the UITable; the lookup happens here, so it
		// must run before any equip click.
		m_uiTable = this.gameObject.transform.parent.GetComponent<UITable>();
		m_armoryItem = iArmoryItem;
		m_labelName.SetText( m_armoryItem.DisplayName, true);
		m_labelLevelLock.SetText( Localizer.Get("shop.hero.costume.locked", m_armoryItem.RequiredLevel), true);
		m_labelDescription.text = m_armoryItem.Description;
		m_spriteIcon.spriteName = m_armoryItem.IconName;
		m_spriteIcon.MakePixelPerfect();
		// Brings the buttons, price and lock sprites into line with the item's current state right
		// after binding.
		updateRow();
	}

	/// <summary>
	/// Chooses between the two background cartouches so adjacent rows can alternate; exactly one of
	/// the two is active.
	/// </summary>
	public void initRowCartouche(bool iIsPair)
	{
		ObjectHelper.SetActive(m_spriteCartouchePair.gameObject, iIsPair);
		ObjectHelper.SetActive(m_spriteCartoucheImpair.gameObject, !iIsPair);
	}

	/// <summary>
	/// Collapses an expanded description: when the tween is Forward, it sends OnClick to every
	/// component on this GameObject, including this row's own OnClick. DontRequireReceiver avoids
	/// an error if nothing answers.
	/// </summary>
	public void reset()
	{
		if (m_tweenScaleDescription.direction == AnimationOrTween.Direction.Forward)
		{
			SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Previews the costume on the large runner sprite while the description is open (Forward), and
	/// restores the default sprite when it closes (Reverse), each with its own sound.
	/// </summary>
	private void OnClick()
	{
		if (m_tweenScaleDescription.direction == AnimationOrTween.Direction.Forward)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceHeroes.menuShopHeroesCharacter.updateBigRunnerSprite(m_armoryItem);
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiItemDescriptionIn, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
		else if (m_tweenScaleDescription.direction == AnimationOrTween.Direction.Reverse)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceHeroes.menuShopHeroesCharacter.updateBigRunnerSprite();
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiItemDescriptionOut, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
	}

	private void onButtonBuyClicked()
	{
		// A costume is bought only once; a repeat click on an owned item does nothing.
		if (m_armoryItem.IsBought == true)
		{
			return;
		}

		if (GameManager.localPlayer.wallet.CanAfford(m_armoryItem.Price))
		{
			GameManager.localPlayer.wallet.SpendCoins(m_armoryItem.Price);
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.VANITY_BOUGHT, m_armoryItem);

			// The item is marked bought before equipping, so the row refresh inside
			// onButtonEquipClicked already sees it as owned and equipped.
			m_armoryItem.IsBought = true;
			onButtonEquipClicked();


			SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(brasatia.statistics.core.StatisticsEventType.COSTUME_BOUGHT, (object)m_armoryItem.Hero, 1);

			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.armory.purchaseSuccessful"));
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopBuyButton, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);

			// The share title is lowercased and then title-cased with the current culture, so
			// "IRON HELM" becomes "Iron Helm".
			FacebookShare.PostOpenGraphItem(this,
			                                   FacebookShare.Buy,
			                                   FacebookShare.Vanity,
			                                   m_armoryItem.Key,
			                                   CultureInfo.CurrentCulture.TextInfo.ToTitleCase(m_armoryItem.DisplayName.ToLower()),
			                                   m_armoryItem.Description);
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.notEnoughCoins"), 2.0f);
		}
	}

	/// <summary>
	/// Sets this costume on the runner shown in the shop, then redraws the big sprite, reselects
	/// the runner and updates the active runner's vanity.
	/// </summary>
	private void onButtonEquipClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceHeroes.getCurrentlyDisplayedRunnerCharacter().SelectedVanity = m_armoryItem;
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceHeroes.menuShopHeroesCharacter.updateBigRunnerSprite();
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceHeroes.menuShopHeroesCharacter.selectCurrentRunner(false);
		SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.updateVanity();
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.armory.vanityEquipped"));

		// Each child of the table is assumed to carry an MShopArmoryRow; the loop also refreshes
		// this row, moving the check mark from the old costume to this one.
		for (int i = 0; i < m_uiTable.children.Count; i++)
		{
			m_uiTable.children[i].GetComponent<MShopArmoryRow>().updateRow();
		}
	}

	/// <summary>
	/// Shows exactly one state, checked in priority order: equipped, then locked by level, then
	/// bought (equip button), then for sale (price and buy button).
	/// </summary>
	public void updateRow()
	{
		// Equipped means the displayed runner's SelectedVanity is this row's item; this outranks
		// the lock, so an equipped costume never shows a padlock.
		bool isEquipped = 
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.
				menuInterfaceShop.interfaceHeroes.
				getCurrentlyDisplayedRunnerCharacter().SelectedVanity == m_armoryItem;
		
		// Locked when the player's level is below RequiredLevel; at level 4 with a requirement of
		// 5 the row is locked, and at level 5 it is not.
		bool isLocked = (GameManager.localPlayer.playerStat.Level < m_armoryItem.RequiredLevel);
		bool isBought = m_armoryItem.IsBought;
	
		// The debug unlock flag overrides the level check, so a locked costume falls through to
		// the bought or for-sale state.
		if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areObjectsUnlocked)
		{
			isLocked = false;
		}

		if (isEquipped)
		{
			ObjectHelper.SetActive(m_labelSelect.gameObject, false);
			ObjectHelper.SetActive(m_spriteCheck.gameObject, true);

			ObjectHelper.SetActive(m_labelPrice.gameObject, false);
			ObjectHelper.SetActive(m_spriteCoin.gameObject, false);

			ObjectHelper.SetActive(m_spritePadlock.gameObject, false);
			ObjectHelper.SetActive(m_labelLevelLock.gameObject, false);

			ObjectHelper.SetActive(m_imageButtonBuy.gameObject, false);
			ObjectHelper.SetActive(m_imageButtonEquip.gameObject, false);
		}
		else if (isLocked)
		{
			ObjectHelper.SetActive(m_spritePadlock.gameObject, true);
			ObjectHelper.SetActive(m_labelLevelLock.gameObject, true);
			// The price label gets the lock text here but is hidden a few lines below; the visible
			// lock text comes from m_labelLevelLock, set in initRow.
			m_labelPrice.text = Localizer.Get("shop.hero.costume.locked", m_armoryItem.RequiredLevel);

			ObjectHelper.SetActive(m_spriteCheck.gameObject, false);
			ObjectHelper.SetActive(m_labelSelect.gameObject, false);
			ObjectHelper.SetActive(m_labelPrice.gameObject, false);
			ObjectHelper.SetActive(m_spriteCoin.gameObject, false);
			ObjectHelper.SetActive(m_imageButtonBuy.gameObject, false);

			ObjectHelper.SetActive(m_imageButtonEquip.gameObject, false);
		}
		else if (isBought)
		{
			ObjectHelper.SetActive(m_labelSelect.gameObject, true);
			ObjectHelper.SetActive(m_imageButtonEquip.gameObject, true);
			m_labelSelect.SetText(Localizer.Get("shop.hero.costume.bought"), true);

			ObjectHelper.SetActive(m_spriteCheck.gameObject, false);
			ObjectHelper.SetActive(m_labelPrice.gameObject, false);
			ObjectHelper.SetActive(m_spriteCoin.gameObject, false);
			ObjectHelper.SetActive(m_spritePadlock.gameObject, false);
			ObjectHelper.SetActive(m_labelLevelLock.gameObject, false);
			ObjectHelper.SetActive(m_imageButtonBuy.gameObject, false);

		}
		else 
		{	
			ObjectHelper.SetActive(m_labelPrice.gameObject, true);
			ObjectHelper.SetActive(m_spriteCoin.gameObject, true);
			ObjectHelper.SetActive(m_imageButtonBuy.gameObject, true);
			// The spaces are literal group separators, so a price of 12500 shows as " 12 500", and
			// a price of 0 shows no digits.
			m_labelPrice.text = String.Format("{0:### ### ###}", m_armoryItem.Price);

			ObjectHelper.SetActive(m_spriteCheck.gameObject, false);
			ObjectHelper.SetActive(m_labelSelect.gameObject, false);
			ObjectHelper.SetActive(m_spritePadlock.gameObject, false);
			ObjectHelper.SetActive(m_labelLevelLock.gameObject, false);
			ObjectHelper.SetActive(m_imageButtonEquip.gameObject, false);
		}
		//check if vanity is available for picto, display icon
		updateAvailablePicto();
	}

	/// <summary>
	/// The marker turns on only when IsUnlockableAt accepts the player's level and the coin total
	/// covers the price; equal coins count as affordable.
	/// </summary>
	public void updateAvailablePicto()
	{
		bool isCorrectLevel = m_armoryItem.IsUnlockableAt(GameManager.localPlayer.playerStat.Level);
		bool isAffordable = m_armoryItem.Price <= GameManager.localPlayer.wallet.TotalCoins;

		bool available = (isCorrectLevel && isAffordable);
		ObjectHelper.SetActive(m_spritePictoAvailable.gameObject, available);
	}
}
