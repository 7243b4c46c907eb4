/*
 * Builds and refreshes the shop inventory list. On Awake it sets its sounds and fills a table with
 * one row per boost, then one row per consumable offer, both taken from the runner singleton. Row
 * names carry a "2" or "4" prefix plus a 1-based index, which is how clearInventoryTable
 * recognizes generated rows. updateInventoryItemCount refreshes counts and dims icons for four
 * consumables, and the consumables call it after Add. While the panel is enabled, coin balance
 * changes refresh each row's availability marker.
 */
using brasatia.analytics;
using UnityEngine;

public class MShopInventory : MShopInterface
{
	[SerializeField]
	private UITable m_inventoryTable;

	[SerializeField]
	private Transform m_inventoryBonusPrefab;

	[SerializeField]
	private Transform m_inventoryRowPrefab;

	[SerializeField]
	private UILabel m_labelHeadstartCount;

	[SerializeField]
	private UISprite m_spriteHeadstart;

	[SerializeField]
	private UILabel m_labelPotionXPCount;

	[SerializeField]
	private UISprite m_spritePotionXP;

	[SerializeField]
	private UILabel m_labelFinalBlastCount;

	[SerializeField]
	private UISprite m_spriteFinalBlast;

	[SerializeField]
	private UILabel m_labelResurrectionCount;

	[SerializeField]
	private UISprite m_spriteResurrection;

	private void Awake()
	{
		initSounds(SoundEventNames.UiShopInventoryUp, SoundEventNames.UiShopInventoryDown);
		generateInventoryTable(SingletonMonoBehaviour<RunnerSingleton>.Instance.ConsumableOffers, SingletonMonoBehaviour<RunnerSingleton>.Instance.BoostUpgrades);
	}

	public override void showInterface()
	{
		base.showInterface();
		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.SHOP_INVENTORY);
	}

	private void generateInventoryTable(ConsumableOffer[] iInventoryItemArray, BoostItem[] iBonusItemArray)
	{
		ObjectHelper.SetActive(m_inventoryTable.gameObject, true);
		clearInventoryTable();
		for (int i = 0; i < iBonusItemArray.Length; i++)
		{
			GameObject bonusRowObject = ObjectHelper.AddChild(m_inventoryTable.gameObject, m_inventoryBonusPrefab.gameObject);
			// For example, the first boost row cloned from a prefab named "Row" becomes "21-Row",
			// with the "(Clone)" suffix dropped.
			bonusRowObject.name = "2" + (i + 1) + "-" + bonusRowObject.name.Replace("(Clone)", string.Empty);
			// Every row gets the table transform as its radio-button root, which puts all rows in
			// one group.
			bonusRowObject.GetComponent<UICheckboxCustom>().radioButtonRoot = m_inventoryTable.transform;
			MShopBonusRow bonusRow = bonusRowObject.GetComponent<MShopBonusRow>();
			bonusRow.initRow(iBonusItemArray[i]);
			// Even indexes pass true and odd indexes pass false, and the index restarts at 0 for
			// the offer rows.
			bonusRow.initRowCartouche(i % 2 == 0);
		}
		for (int j = 0; j < iInventoryItemArray.Length; j++)
		{
			GameObject inventoryRowObject = ObjectHelper.AddChild(m_inventoryTable.gameObject, m_inventoryRowPrefab.gameObject);
			inventoryRowObject.name = "4" + (j + 1) + "-" + inventoryRowObject.name.Replace("(Clone)", string.Empty);
			inventoryRowObject.GetComponent<UICheckboxCustom>().radioButtonRoot = m_inventoryTable.transform;
			MShopInventoryRow inventoryRow = inventoryRowObject.GetComponent<MShopInventoryRow>();
			inventoryRow.initRow(iInventoryItemArray[j]);
			inventoryRow.initRowCartouche(j % 2 == 0);
		}
		// The table is repositioned once, after all rows have been added.
		m_inventoryTable.Reposition();
	}

	public void updateInventoryItemCount()
	{
		m_labelHeadstartCount.text = SingletonMonoBehaviour<RunnerSingleton>.Instance.HeadStartItem.Count.ToString();
		m_labelPotionXPCount.text = SingletonMonoBehaviour<RunnerSingleton>.Instance.PotionXpItem.Count.ToString();
		m_labelFinalBlastCount.text = SingletonMonoBehaviour<RunnerSingleton>.Instance.DeathCanonItem.Count.ToString();
		m_labelResurrectionCount.text = SingletonMonoBehaviour<RunnerSingleton>.Instance.ResurrectionItem.Count.ToString();
		// The icon of an item with a zero count is dimmed to half alpha.
		m_spriteHeadstart.alpha = ((SingletonMonoBehaviour<RunnerSingleton>.Instance.HeadStartItem.Count != 0) ? 1f : 0.5f);
		m_spritePotionXP.alpha = ((SingletonMonoBehaviour<RunnerSingleton>.Instance.PotionXpItem.Count != 0) ? 1f : 0.5f);
		m_spriteFinalBlast.alpha = ((SingletonMonoBehaviour<RunnerSingleton>.Instance.DeathCanonItem.Count != 0) ? 1f : 0.5f);
		m_spriteResurrection.alpha = ((SingletonMonoBehaviour<RunnerSingleton>.Instance.ResurrectionItem.Count != 0) ? 1f : 0.5f);
	}

	public void updateInventory()
	{
		updateInventoryItemCount();
		// Each child's row type is found by its component. Parity here follows the position across
		// the whole table: with 3 boosts, the first offer sits at index 3 and gets the odd style.
		for (int i = 0; i < m_inventoryTable.children.Count; i++)
		{
			MShopBonusRow bonusRow = m_inventoryTable.children[i].GetComponent<MShopBonusRow>();
			if ((bool)bonusRow)
			{
				bonusRow.updateRow();
				bonusRow.initRowCartouche(i % 2 == 0);
			}
			MShopInventoryRow inventoryRow = m_inventoryTable.children[i].GetComponent<MShopInventoryRow>();
			if ((bool)inventoryRow)
			{
				inventoryRow.updateRow();
				inventoryRow.initRowCartouche(i % 2 == 0);
			}
		}
	}

	private void clearInventoryTable()
	{
		for (int i = 0; i < m_inventoryTable.children.Count; i++)
		{
			// Only children whose names start with "2" or "4" are destroyed; any other children of
			// the table stay.
			if (m_inventoryTable.children[i].name.StartsWith("2") || m_inventoryTable.children[i].name.StartsWith("4"))
			{
				Object.Destroy(m_inventoryTable.children[i].gameObject);
			}
		}
		m_inventoryTable.Reposition();
	}

	private void OnEnable()
	{
		// The handler is subscribed while enabled and removed in OnDisable, so a disabled panel
		// ignores coin changes and the handler is not added twice.
		GameManager.localPlayer.wallet.coinBalancedChanged += updateAvailablePicto;
	}

	private void OnDisable()
	{
		GameManager.localPlayer.wallet.coinBalancedChanged -= updateAvailablePicto;
	}

	/// <summary>
	/// Asks every row, boost or offer, to refresh its availability marker, as happens after the
	/// coin balance changes.
	/// </summary>
	public void updateAvailablePicto()
	{
		for (int i = 0; i < m_inventoryTable.children.Count; i++)
		{
			MShopBonusRow bonusRow = m_inventoryTable.children[i].GetComponent<MShopBonusRow>();
			if ((bool)bonusRow)
			{
				bonusRow.updateAvailablePicto();
			}
			MShopInventoryRow inventoryRow = m_inventoryTable.children[i].GetComponent<MShopInventoryRow>();
			if ((bool)inventoryRow)
			{
				inventoryRow.updateAvailablePicto();
			}
		}
	}
}
