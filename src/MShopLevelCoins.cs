/*
 * Shows the coin balance and, when a level label is assigned, the player level. Both refresh on
 * enable and on every coin balance change while the panel is enabled.
 */
using UnityEngine;

public class MShopLevelCoins : MonoBehaviour
{
	[SerializeField]
	private UILabel m_labelLevel;

	[SerializeField]
	private UILabel m_labelCoins;

	private void OnEnable()
	{
		GameManager.localPlayer.wallet.coinBalancedChanged += updateLevelCoins;
		updateLevelCoins();
	}

	private void OnDisable()
	{
		GameManager.localPlayer.wallet.coinBalancedChanged -= updateLevelCoins;
	}

	public void updateLevelCoins()
	{
		// Zero placeholders pad the value, so 1234 shows as "000 001 234"; the level format turns
		// 7 into "07".
		m_labelCoins.text = string.Format("{0:000 000 000}", GameManager.localPlayer.wallet.TotalCoins);
		if (m_labelLevel != null)
		{
			m_labelLevel.text = string.Format("{0:00}", GameManager.localPlayer.playerStat.Level);
		}
	}
}
