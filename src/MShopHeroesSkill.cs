/*
 * Shows the given hero's localized skill name and skill description on two labels.
 */
using UnityEngine;

public class MShopHeroesSkill : MonoBehaviour
{
	public UICheckboxCustom checkBox;

	[SerializeField]
	private UILabel m_labelHeroName;

	[SerializeField]
	private UILabel m_labelHeroDescription;

	public void updateHeroSkill(HeroData iCharacter)
	{
		m_labelHeroName.text = iCharacter.SkillName;
		m_labelHeroDescription.text = iCharacter.SkillDescription;
	}
}
