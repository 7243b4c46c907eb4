/*
 * Switches the hero panel between the armory tab and the skill tab, showing one and hiding the
 * other. displayCurrent reopens whichever tab the armory checkbox marks as active.
 */
using UnityEngine;

public class MShopHeroesSubTabs : MonoBehaviour
{
	public TweenPosition tweenPosition;

	public MShopHeroesArmory heroesArmory;

	public MShopHeroesSkill heroesSkill;

	public void displayCurrent()
	{
		if (heroesArmory.checkBox.isChecked)
		{
			onArmoryClicked();
		}
		else
		{
			onSkillsClicked();
		}
	}

	private void onArmoryClicked()
	{
		ObjectHelper.SetActive(heroesArmory.gameObject, true);
		ObjectHelper.SetActive(heroesSkill.gameObject, false);
		// The armory table is built for the hero selected in the shop carousel, reached through
		// the menu manager, not for the current runner.
		HeroTypeSlot type = SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceHeroes.menuShopHeroesCharacter.Selection;
		HeroData characterRunner = HeroRegistry.Instance.HeroDataByType[type.Hero];
		heroesArmory.displayArmoryTableFromHero(characterRunner.HeroKey);
	}

	private void onSkillsClicked()
	{
		ObjectHelper.SetActive(heroesSkill.gameObject, true);
		ObjectHelper.SetActive(heroesArmory.gameObject, false);
	}
}
