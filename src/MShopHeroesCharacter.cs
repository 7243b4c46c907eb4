/*
 * Drives the hero carousel in the shop. Next and previous clicks move the selected hero slot, and
 * each change redraws the panel from that hero's data. The choose button either selects an owned
 * hero or buys it with coins and then makes it the current runner. The redraw picks one of four
 * states: current, owned, level-locked or for sale. It shows either the sub-tabs or the
 * description panel, and sets the chain sprite either at once or after the doors close when
 * animating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using brasatia.analytics;
using brasatia.model;
using UnityEngine;

public class MShopHeroesCharacter : MonoBehaviour
{
	[SerializeField]
	private MShopHeroes m_shopInterfaceHeroes;

	[SerializeField]
	private UILabel m_labelCharacterName;

	[SerializeField]
	private UISprite m_spriteChainLocked;

	[SerializeField]
	private UISprite m_sliceSpriteBackgroundCharacterName;

	[SerializeField]
	private TweenPosition m_tweenPositionRunnerVerticalDoors;

	[SerializeField]
	private UISprite m_runnerSprite;

	[SerializeField]
	private UILabel m_labelChooseButton;

	[SerializeField]
	private UIImageButtonCustom m_imageButtonChooseCharacter;

	[SerializeField]
	private UISprite m_spriteButtonChooseCharacter;

	/// <summary>
	/// Every hero lookup in this class goes through this slot's Hero; the carousel starts on
	/// Wizard.
	/// </summary>
	private HeroTypeSlot m_shopCurrentCharacter = HeroTypeSlot.Wizard;

	public HeroTypeSlot Selection
	{
		get
		{
			return m_shopCurrentCharacter;
		}
		private set
		{
			m_shopCurrentCharacter = value;
		}
	}

	private void Start()
	{
		// The first hero is drawn with the door animation and a full sub-tab refresh.
		updateCharacterRunnerInterface(true, true);
	}

	private void onShopNextRunnerClicked()
	{
		// The panel is redrawn with animation after each step, so the name, sprite and chain match
		// the new slot.
		Selection = Selection.Next();
		updateCharacterRunnerInterface(true, true);
	}

	private void onShopPreviousRunnerClicked()
	{
		Selection = Selection.Previous();
		updateCharacterRunnerInterface(true, true);
	}

	private void onShopChooseRunnerClicked()
	{
		HeroData iCharacterRunner = HeroRegistry.Instance.HeroDataByType[Selection.Hero];
		// An owned hero, or any hero while the debug unlock flag is on, skips payment and is
		// selected with a popup.
		if (iCharacterRunner.IsBought || SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areHeroesUnlocked)
		{
			selectCurrentRunner(true);
			return;
		}
		// Purchase order: coins are spent first, then the analytics event and sound run. Next the
		// hero is flagged bought, which persists the flag, and made current before the panel
		// redraws without animation.
		if (GameManager.localPlayer.wallet.CanAfford(iCharacterRunner.Price))
		{
			GameManager.localPlayer.wallet.SpendCoins(iCharacterRunner.Price);
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.HERO_BOUGHT, iCharacterRunner.Hero);
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroesChoose, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
			iCharacterRunner.IsBought = true;
			SingletonMonoBehaviour<RunnerSingleton>.Instance.setCurrentCharacterRunnerFromType(iCharacterRunner.Hero);
			// The redraw comes after the hero becomes current, so the panel shows the "selected"
			// state and refreshes the sub-tabs.
			updateCharacterRunnerInterface(false, true);
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.hero.selection", iCharacterRunner.DisplayName.ToUpper()));
			// The share post gets the hero key and a title-cased name; for example, "FIRE MAGE" is
			// lower-cased and then title-cased to "Fire Mage".
			FacebookShare.PostOpenGraphItem(this, FacebookShare.Buy, FacebookShare.Hero, iCharacterRunner.HeroKey, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(iCharacterRunner.DisplayName.ToLower()), iCharacterRunner.Description);
		}
		else
		{
			// When the player cannot afford the hero, only a popup is shown; nothing is spent and
			// nothing changes.
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.notEnoughCoins"), 2f);
		}
	}

	/// <summary>
	/// Makes the selected hero current only if it is owned or debug-unlocked; otherwise it does
	/// nothing. The redraw skips both the animation and the sub-tab refresh. The popup builds the
	/// hero name from the localization key directly.
	/// </summary>
	public void selectCurrentRunner(bool iDisplayPopup)
	{
		HeroData characterRunner = HeroRegistry.Instance.HeroDataByType[Selection.Hero];
		if (characterRunner.IsBought || SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areHeroesUnlocked)
		{
			SingletonMonoBehaviour<RunnerSingleton>.Instance.setCurrentCharacterRunnerFromType(characterRunner.Hero);
			updateCharacterRunnerInterface(false, false);
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroesChoose, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
			if (iDisplayPopup)
			{
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.hero.selection", Localizer.Get("hero." + characterRunner.Hero.ToString().ToLower() + ".name").ToUpper()));
			}
		}
	}

	public void updateCharacterRunnerInterface(bool iPlayCharacterAnimation, bool iUpdateSubTabs)
	{
		HeroData characterRunner = HeroRegistry.Instance.HeroDataByType[Selection.Hero];
		// flag is true when the selected hero's data equals the runner's current hero setup.
		bool flag = characterRunner.Equals(SingletonMonoBehaviour<RunnerSingleton>.Instance.CurrentHeroSetup);
		// flag2 is true when the player's level is below the requirement; for example, level 4
		// against a requirement of 5 is locked.
		bool flag2 = GameManager.localPlayer.playerStat.Level < characterRunner.RequiredLevel;
		bool flag3 = characterRunner.IsBought;
		// The debug unlock makes every hero display as owned.
		if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areHeroesUnlocked)
		{
			flag3 = true;
		}
		bool iShouldDisplayChainLocked;
		// States are tested in the order current, owned, level-locked, for sale. A current or
		// owned hero is therefore never shown as locked, even when the player's level is too low.
		if (flag)
		{
			ObjectHelper.SetActive(m_imageButtonChooseCharacter.gameObject, false);
			m_labelChooseButton.SetText(Localizer.Get("shop.hero.selectButton.selected"), true);
			m_labelChooseButton.transform.parent.GetComponent<InstantPosition>().Play(true);
			m_spriteButtonChooseCharacter.alpha = 1f;
			// For the current hero, the sub-tab contents are refreshed only when asked, but the
			// sub-tabs are shown either way.
			if (iUpdateSubTabs)
			{
				m_shopInterfaceHeroes.updateHeroesSubTabsArmory(characterRunner);
				m_shopInterfaceHeroes.updateHeroesSubTabsSkill(characterRunner);
			}
			m_shopInterfaceHeroes.showInterfaceHeroesSubTabs();
			iShouldDisplayChainLocked = false;
		}
		else if (flag3)
		{
			ObjectHelper.SetActive(m_imageButtonChooseCharacter.gameObject, true);
			m_labelChooseButton.SetText(Localizer.Get("shop.hero.selectButton.choose"), true);
			m_labelChooseButton.transform.parent.GetComponent<InstantPosition>().Play(false);
			m_spriteButtonChooseCharacter.alpha = 1f;
			m_shopInterfaceHeroes.updateHeroesSubTabsArmory(characterRunner);
			m_shopInterfaceHeroes.updateHeroesSubTabsSkill(characterRunner);
			m_shopInterfaceHeroes.showInterfaceHeroesSubTabs();
			iShouldDisplayChainLocked = false;
		}
		else if (flag2)
		{
			ObjectHelper.SetActive(m_imageButtonChooseCharacter.gameObject, false);
			m_labelChooseButton.SetText(Localizer.Get("shop.hero.selectButton.locked"), true);
			m_labelChooseButton.transform.parent.GetComponent<InstantPosition>().Play(true);
			// Dimmed to 0.6 while level-locked; the other states set it back to 1.
			m_spriteButtonChooseCharacter.alpha = 0.6f;
			m_shopInterfaceHeroes.updateHeroesDescription(characterRunner);
			m_shopInterfaceHeroes.showInterfaceHeroesDescription();
			iShouldDisplayChainLocked = true;
		}
		else
		{
			// This is the remaining case: the hero is reachable but not owned, so the button
			// offers to buy and the description panel shows the price.
			ObjectHelper.SetActive(m_imageButtonChooseCharacter.gameObject, true);
			m_labelChooseButton.SetText(Localizer.Get("shop.hero.selectButton.buy"), true);
			m_labelChooseButton.transform.parent.GetComponent<InstantPosition>().Play(false);
			m_spriteButtonChooseCharacter.alpha = 1f;
			m_shopInterfaceHeroes.updateHeroesDescription(characterRunner);
			m_shopInterfaceHeroes.showInterfaceHeroesDescription();
			iShouldDisplayChainLocked = true;
		}
		// When animating, the coroutine sets the chain sprite after the doors close; otherwise the
		// chain is set immediately.
		if (iPlayCharacterAnimation)
		{
			StartCoroutine(playCharacterChangeAnimation(characterRunner.DisplayName, iShouldDisplayChainLocked));
		}
		else
		{
			ObjectHelper.SetActive(m_spriteChainLocked.gameObject, iShouldDisplayChainLocked);
		}
	}

	/// <summary>
	/// Plays the doors forward and waits for their duration. While the panel is hidden it swaps the
	/// chain, sprite and name and resizes the name backdrop, then plays the doors back.
	/// </summary>
	private IEnumerator playCharacterChangeAnimation(string iCharacterName, bool iShouldDisplayChainLocked)
	{
		m_tweenPositionRunnerVerticalDoors.Play(true);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroWindowDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		yield return new WaitForSeconds(m_tweenPositionRunnerVerticalDoors.duration);
		ObjectHelper.SetActive(m_spriteChainLocked.gameObject, iShouldDisplayChainLocked);
		updateBigRunnerSprite();
		m_labelCharacterName.text = iCharacterName;
		// The backdrop's x scale is the sprite's outer width plus the label's rendered width times
		// its x scale; for example, 20 + 100 × 1 gives 120. The y and z scales are kept.
		m_sliceSpriteBackgroundCharacterName.transform.localScale = new Vector3((float)m_sliceSpriteBackgroundCharacterName.GetAtlasSprite().outer.width + (float)m_labelCharacterName.finalSize.x * m_labelCharacterName.transform.localScale.x, m_sliceSpriteBackgroundCharacterName.transform.localScale.y, m_sliceSpriteBackgroundCharacterName.transform.localScale.z);
		m_tweenPositionRunnerVerticalDoors.Play(false);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroWindowUp, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
	}

	public void updateBigRunnerSprite()
	{
		// Uses the selected hero's chosen costume, so that hero's Vanities must already have been
		// set.
		updateBigRunnerSprite(HeroRegistry.Instance.HeroDataByType[Selection.Hero].SelectedVanity);
	}

	public void updateBigRunnerSprite(CostumeItem iVanity)
	{
		m_runnerSprite.spriteName = iVanity.BigIconName;
		// Called after every sprite change so that the sprite's size follows the new image.
		m_runnerSprite.MakePixelPerfect();
	}
}
