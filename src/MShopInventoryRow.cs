/*
 * Drives one row of the consumable shop list: it shows the offer's icon, which is chosen by its
 * item count, its name and description, and either its price and buy button or a level lock.
 * initRow binds the offer and calls updateRow, which picks the icon, the lock state and then the
 * "available" marker. A purchase spends coins, calls Purchase on the offer, redraws the row and
 * posts a share. Offers can be bought repeatedly, since nothing here marks them as owned.
 */
using System;
using System.Linq;
using System.Globalization;
using UnityEngine;
using brasatia.analytics;

public class MShopInventoryRow : MonoBehaviour
{
	[SerializeField]
	private UILabel	m_labelName;
	[SerializeField]
	private UILabel	m_labelPrice;
	[SerializeField]
	private UILabel	m_labelDescription;
	[SerializeField]
	private UIImageButtonCustom		m_imageButtonBuy;

	[SerializeField]
	private UISprite m_spriteCartouchePair;
	[SerializeField]
	private UISprite m_spriteCartoucheImpair;
	[SerializeField]
	private UISprite m_spriteCoin;
	[SerializeField]
	private UISprite				m_spritePadlock;
	[SerializeField]
	private UILabel					m_labelLevelLock;

	[SerializeField]
	private UISprite m_spriteIcon;
	[SerializeField]
	private UISprite m_spritePictoAvailable;
	[SerializeField]
	private TweenScale m_tweenScaleDescription;

	/// <summary>
	/// The offer this row stands for; set by initRow and read by all other methods.
	/// </summary>
	private ConsumableOffer m_inventoryItem;

	public void initRow(ConsumableOffer iInventoryItem)
	{
		m_inventoryItem = iInventoryItem;
		m_labelName.SetText( m_inventoryItem.DisplayName, true);
		m_labelDescription.text = m_inventoryItem.Description;
		m_spriteIcon.spriteName = m_inventoryItem.IconName;

		m_spriteIcon.MakePixelPerfect();
		updateRow();
	}

	public void initRowCartouche(bool iIsPair)
	{
		ObjectHelper.SetActive(m_spriteCartouchePair.gameObject, iIsPair);
		ObjectHelper.SetActive(m_spriteCartoucheImpair.gameObject, !iIsPair);
	}

	/// <summary>
	/// Only plays the open or close sound for the description.
	/// </summary>
	private void OnClick()
	{
		if (m_tweenScaleDescription.direction == AnimationOrTween.Direction.Forward)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiItemDescriptionIn, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
		else if (m_tweenScaleDescription.direction == AnimationOrTween.Direction.Reverse)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiItemDescriptionOut, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
	}

	private void onButtonBuyClicked()
	{
		// No lock check here; a locked row hides its buy button, so this path is reached only when
		// the offer is unlocked.
		if (GameManager.localPlayer.wallet.CanAfford(m_inventoryItem.Price))
		{
			GameManager.localPlayer.wallet.SpendCoins(m_inventoryItem.Price);

			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.INVENTORY_ITEM_BOUGHT, m_inventoryItem);
		
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.successful"));
			// Purchase runs before updateRow so the refresh reflects the offer's state after the
			// buy.
			m_inventoryItem.Purchase();
			updateRow();
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopBuyButton, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);

			// The share title is lowercased and then title-cased with the current culture, so
			// "SUPER MAGNET" becomes "Super Magnet".
			FacebookShare.PostOpenGraphItem(this,
			                                   FacebookShare.Buy,
			                                   FacebookShare.Consumable,
			                                   m_inventoryItem.Key,
			                                   CultureInfo.CurrentCulture.TextInfo.ToTitleCase(m_inventoryItem.DisplayName.ToLower()),
			                                   m_inventoryItem.Description);
			
		}
		else
		{
			
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.notEnoughCoins"), 2.0f);
		}
	}

	/// <summary>
	/// Redoes the icon on every refresh and overrides the plain icon set in initRow.
	/// </summary>
	public void updateRow()
	{

		string iconName = m_inventoryItem.IconName;
		// Only counts of 3 and 5 get a suffix: IconName "X" with ItemCount 3 becomes "X_x3", with
		// 5 becomes "X_x5", and any other count keeps "X".
		if (m_inventoryItem.ItemCount == 3)
		{
			iconName += "_x3";
		}
		if (m_inventoryItem.ItemCount == 5)
		{
			iconName += "_x5";
		}
		m_spriteIcon.spriteName = iconName;

		// Resizes the sprite to the chosen icon, whose size may differ from the base icon's.
		m_spriteIcon.MakePixelPerfect();

		// Locked while the player's level is below RequiredLevel; the debug unlock flag below
		// clears it.
		bool isLocked = (GameManager.localPlayer.playerStat.Level < m_inventoryItem.RequiredLevel);
		if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areObjectsUnlocked)
		{
			isLocked = false;
		}
		if (!isLocked)
			{
			ObjectHelper.SetActive(m_spriteCoin.gameObject, true);
			m_labelPrice.text = String.Format("{0:### ### ###}", m_inventoryItem.Price);
			ObjectHelper.SetActive(m_labelPrice.gameObject, true);
			ObjectHelper.SetActive(m_labelLevelLock.gameObject, false);
			ObjectHelper.SetActive(m_spritePadlock.gameObject, false);
			ObjectHelper.SetActive(m_imageButtonBuy.gameObject, true);
		} 
		else
		{
			ObjectHelper.SetActive(m_spritePadlock.gameObject, true);
			ObjectHelper.SetActive(m_labelLevelLock.gameObject, true);
			// The lock label shows the required level through the "shop.inventory.minLevel" text,
			// so level 8 is formatted into that message.
			m_labelLevelLock.SetText(Localizer.Get("shop.inventory.minLevel", m_inventoryItem.RequiredLevel), true);

			ObjectHelper.SetActive(m_labelPrice.gameObject, false);
			ObjectHelper.SetActive(m_spriteCoin.gameObject, false);
			ObjectHelper.SetActive(m_imageButtonBuy.gameObject, false);
		}
		updateAvailablePicto();
	}

	public void updateAvailablePicto()
	{
		// Availability asks the consumable itself whether it is unlocked at this level, rather
		// than comparing against RequiredLevel as the lock does.
		bool isCorrectLevel = m_inventoryItem.consumable.IsUnlockedAt(GameManager.localPlayer.playerStat.Level);
		// A price equal to the coin total counts as affordable.
		bool isAffordable = m_inventoryItem.Price <= GameManager.localPlayer.wallet.TotalCoins;

		bool available = (isCorrectLevel && isAffordable);
		ObjectHelper.SetActive(m_spritePictoAvailable.gameObject, available);
	}
}
