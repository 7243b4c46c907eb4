/*
 * Fills the description panel for a hero not yet owned. When the player's level is below the
 * requirement, it shows the padlock and the required level; otherwise it shows the price and the
 * coin icon. The two pairs are never shown together, and the description text is set in both
 * cases.
 */
using UnityEngine;

public class MShopHeroesDescription : MonoBehaviour
{
	public TweenPosition tweenPosition;

	[SerializeField]
	private UILabel m_labelDescription;

	[SerializeField]
	private UILabel m_labelPrice;

	[SerializeField]
	private UISprite m_spriteCoin;

	[SerializeField]
	private UILabel m_labelLevelLocked;

	[SerializeField]
	private UISprite m_spritePadlock;

	public void updateDescription(HeroData iCharacterRunner)
	{
		bool isLevelLocked = GameManager.localPlayer.playerStat.Level < iCharacterRunner.RequiredLevel;
		m_labelLevelLocked.SetText(Localizer.Get("shop.hero.level", iCharacterRunner.RequiredLevel), true);
		m_labelPrice.text = string.Format("{0:### ### ###}", iCharacterRunner.Price);
		ObjectHelper.SetActive(m_labelLevelLocked.gameObject, isLevelLocked);
		ObjectHelper.SetActive(m_spritePadlock.gameObject, isLevelLocked);
		ObjectHelper.SetActive(m_labelPrice.gameObject, !isLevelLocked);
		ObjectHelper.SetActive(m_spriteCoin.gameObject, !isLevelLocked);
		m_labelDescription.text = iCharacterRunner.Description;
	}
}
