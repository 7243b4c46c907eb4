/*
 * Coordinates the heroes shop page, passing the selected hero to the description panel and to the
 * armory and skill sub-tabs. Awake rebuilds the armory from scratch, one set of rows per hero, in
 * the wizard, knight, archer order given by HeroTypeSlot. The two show methods play the
 * description and sub-tab tweens in opposite directions, so the two panels swap places.
 */
using System.Linq;
using UnityEngine;

public class MShopHeroes : MShopInterface
{
	private void Awake()
	{
		this.initSounds(SoundEventNames.UiShopHeroesUp, SoundEventNames.UiShopHeroesDown);
		// Clearing comes first because the armory keys its rows by hero key and throws if a key is
		// added twice.
		this.m_menuShopHeroesSubTabs.heroesArmory.clearArmoryTable();
		foreach (HeroData runnerCharacter in from x in HeroTypeSlot.AllHeroTypes()
		select HeroRegistry.Instance.HeroDataByType[x])
		{
			this.m_menuShopHeroesSubTabs.heroesArmory.generateArmoryTable(runnerCharacter.Vanities, runnerCharacter.HeroKey);
		}
	}

	public override void showInterface()
	{
		base.showInterface();
		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.SHOP_HEROES);
	}

	public void updateHeroesDescription(HeroData iCharacter)
	{
		this.m_menuShopHeroesDescription.updateDescription(iCharacter);
	}

	public void updateHeroesSubTabsArmory(HeroData iCharacter)
	{
		this.m_menuShopHeroesSubTabs.heroesArmory.displayArmoryTableFromHero(iCharacter.HeroKey);
	}

	public void updateHeroesSubTabsSkill(HeroData iCharacter)
	{
		this.m_menuShopHeroesSubTabs.heroesSkill.updateHeroSkill(iCharacter);
	}

	public HeroData getCurrentlyDisplayedRunnerCharacter()
	{
		// The selector's slot supplies the hero type used as the registry key, so the returned
		// data follows the character selection.
		return HeroRegistry.Instance.HeroDataByType[this.menuShopHeroesCharacter.Selection.Hero];
	}

	public void showInterfaceHeroesDescription()
	{
		this.m_menuShopHeroesDescription.tweenPosition.Play(true);
		this.m_menuShopHeroesSubTabs.tweenPosition.Play(false);
	}

	public void showInterfaceHeroesSubTabs()
	{
		this.m_menuShopHeroesDescription.tweenPosition.Play(false);
		this.m_menuShopHeroesSubTabs.tweenPosition.Play(true);
		this.m_menuShopHeroesSubTabs.displayCurrent();
	}

	public void updateShopInterface()
	{
		this.menuShopHeroesCharacter.updateCharacterRunnerInterface(false, true);
	}

	public MShopHeroesCharacter menuShopHeroesCharacter;

	[SerializeField]
	private MShopHeroesDescription m_menuShopHeroesDescription;

	[SerializeField]
	private MShopHeroesSubTabs m_menuShopHeroesSubTabs;
}
