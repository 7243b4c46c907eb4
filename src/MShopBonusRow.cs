/*
 * Drives one row of the boost-upgrade list: it shows the boost's name, its level as a row of
 * filled hexagons, and either a price or a "max" marker. Buying spends coins, applies the boost
 * and then redraws the row from the item's new level and price. Every visible state is decided by
 * whether boostLevels can still upgrade this boost's Kind.
 */
using UnityEngine;
using System;
using System.Linq;
using brasatia.analytics;

public class MShopBonusRow : MonoBehaviour
{
	[SerializeField]
	private UILabel	m_labelName;
	[SerializeField]
	private UILabel	m_labelPrice;
	[SerializeField]
	private UILabel	m_labelDescription;
	[SerializeField]
	private UISprite m_spriteCoin;
	[SerializeField]
	private UIImageButtonCustom		m_imageButtonBuy;

	/// <summary>
	/// One sprite per upgrade step; the first UpgradeLevel entries are lit.
	/// </summary>
	[SerializeField]
	private UISprite[]	m_spriteHexagonFullArray;
	[SerializeField]
	private UISprite m_spriteCartouchePair;
	[SerializeField]
	private UISprite m_spriteCartoucheImpair;
	[SerializeField]
	private UISprite m_spriteIcon;
	[SerializeField]
	private UISprite m_spritePictoAvailable;
	[SerializeField]
	private Transform m_transformMax;

	[SerializeField]
	private TweenScale m_tweenScaleDescription;

	/// <summary>
	/// The boost this row stands for; set by initRow and read by every other method.
	/// </summary>
	private BoostItem m_bonusItem;

	public void initRow(BoostItem iInventoryItem)
	{
		m_bonusItem = iInventoryItem;
		m_labelName.SetText( m_bonusItem.Name, true);
		m_labelDescription.text = m_bonusItem.Description;
		m_spriteIcon.spriteName = m_bonusItem.IconName;

		m_spriteIcon.MakePixelPerfect();
		updateRow();
	}

	public void initRowCartouche(bool iIsPair)
	{
		ObjectHelper.SetActive(m_spriteCartouchePair.gameObject, iIsPair);
		ObjectHelper.SetActive(m_spriteCartoucheImpair.gameObject, !iIsPair);
	}

	/// <summary>
	/// Only plays the open or close sound for the description; unlike the armory row, nothing else
	/// is previewed.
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
		// There is no max-level check here; the buy button is hidden once the boost cannot be
		// upgraded.
		if (GameManager.localPlayer.wallet.CanAfford(m_bonusItem.Price))
		{
			GameManager.localPlayer.wallet.SpendCoins(m_bonusItem.Price);
			
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.INVENTORY_BONUS_BOUGHT, m_bonusItem);

			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.successful"));
			// Apply runs before updateRow so the refresh reads the new UpgradeLevel and next
			// price; if the boost is now maxed, the price is replaced by the max marker.
			m_bonusItem.Apply();
			updateRow();
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopBuyButton, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.notEnoughCoins"), 2.0f);
		}
	}

	/// <summary>
	/// Coin and price are shown only while an upgrade remains, and the max marker only once none
	/// does.
	/// </summary>
	public void updateRow()
	{
		ObjectHelper.SetActive(m_spriteCoin.gameObject, GameManager.localPlayer.boostLevels.CanUpgrade(m_bonusItem.Kind));
		ObjectHelper.SetActive(m_labelPrice.gameObject, GameManager.localPlayer.boostLevels.CanUpgrade(m_bonusItem.Kind));

		ObjectHelper.SetActive(m_transformMax.gameObject, !GameManager.localPlayer.boostLevels.CanUpgrade(m_bonusItem.Kind));

		for (int i = 0; i < m_spriteHexagonFullArray.Length; i++)
		{
			// With UpgradeLevel 2 and five hexagons, indices 0 and 1 are lit and 2 to 4 are off.
			ObjectHelper.SetActive(m_spriteHexagonFullArray[i].gameObject, i < m_bonusItem.UpgradeLevel);
		}

		// The maxed branch hides the buy button; the other branch only refreshes the price text.
		if (!GameManager.localPlayer.boostLevels.CanUpgrade(m_bonusItem.Kind))
		{
			ObjectHelper.SetActive(m_imageButtonBuy.gameObject, false);
		}
		else
		{
			m_labelPrice.text = String.Format("{0:### ### ###}", m_bonusItem.Price);
		}
		updateAvailablePicto();
	}

	public void updateAvailablePicto()
	{
		bool available = false;
		// Available means the boost can still be upgraded and the price does not exceed the coin
		// total; a price equal to the total counts as available.
		if (GameManager.localPlayer.boostLevels.CanUpgrade(m_bonusItem.Kind) && !(m_bonusItem.Price > GameManager.localPlayer.wallet.TotalCoins))
		{
			available = true;
		}

		ObjectHelper.SetActive(m_spritePictoAvailable.gameObject, available);
	}
}
