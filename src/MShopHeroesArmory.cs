/*
 * Builds and shows armory rows for every hero inside one shared table, keeping each hero's rows in
 * a dictionary under its hero key. Rows for all heroes exist at once, and
 * displayArmoryTableFromHero activates only the chosen hero's rows and hides the rest. While the
 * component is enabled, wallet balance changes refresh the availability marker on the selected
 * hero's rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MShopHeroesArmory : MonoBehaviour
{
	public void generateArmoryTable(CostumeItem[] iArmoryItemArray, string iHeroName)
	{
		MShopArmoryRow[] array = new MShopArmoryRow[iArmoryItemArray.Length];
		for (int i = 0; i < iArmoryItemArray.Length; i++)
		{
			// Each clone loses its clone suffix and gets the hero key plus a two-digit position,
			// so for key k the first row ends in k01 and the tenth in k10.
			GameObject gameObject = ObjectHelper.AddChild(this.m_armoryTable.gameObject, this.m_armoryRowPrefab.gameObject);
			gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
			gameObject.name += iHeroName;
			gameObject.name += string.Format("{0:00}", i + 1);
			// Every row, whatever its hero, uses the same table as its radio root.
			gameObject.GetComponent<UICheckboxCustom>().radioButtonRoot = this.m_armoryTable.transform;
			MShopArmoryRow component = gameObject.GetComponent<MShopArmoryRow>();
			component.initRow(iArmoryItemArray[i]);
			component.initRowCartouche(i % 2 == 0);
			array[i] = component;
		}
		// Dictionary.Add throws if this hero key was already generated, so clearArmoryTable must
		// run before a rebuild.
		this.armoryDictionary.Add(iHeroName, array);
		this.m_armoryTable.Reposition();
	}

	public void displayArmoryTableFromHero(string iHeroName)
	{
		using (Dictionary<string, MShopArmoryRow[]>.Enumerator enumerator = this.armoryDictionary.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, MShopArmoryRow[]> keyValuePair = enumerator.Current;
				string key = keyValuePair.Key;
				MShopArmoryRow[] value = keyValuePair.Value;
				// Keys match regardless of case. Every row is reset, but only the matching hero's
				// rows are refreshed and given their alternating cartouche, which is true at even
				// positions.
				bool isSelectedHero = key.ToLower().Equals(iHeroName.ToLower());
				for (int i = 0; i < value.Length; i++)
				{
					ObjectHelper.SetActive(value[i].gameObject, isSelectedHero);
					value[i].reset();
					if (isSelectedHero)
					{
						value[i].updateRow();
						value[i].initRowCartouche(i % 2 == 0);
					}
				}
			}
		}
		this.m_armoryTable.Reposition();
	}

	public void clearArmoryTable()
	{
		this.m_armoryTable.Reposition();
		for (int i = 0; i < this.m_armoryTable.children.Count; i++)
		{
			UnityEngine.Object.Destroy(this.m_armoryTable.children[i].gameObject);
		}
		this.armoryDictionary.Clear();
	}

	private void OnEnable()
	{
		GameManager.localPlayer.wallet.coinBalancedChanged += this.updateAvailablePicto;
	}

	private void OnDisable()
	{
		// The catch keeps any exception from unsubscribing from escaping OnDisable.
		try
		{
			GameManager.localPlayer.wallet.coinBalancedChanged -= this.updateAvailablePicto;
		}
		catch (Exception)
		{
		}
	}

	public void updateAvailablePicto()
	{
		HeroTypeSlot s = SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop.interfaceHeroes.menuShopHeroesCharacter.Selection;
		HeroData runnerCharacter = HeroRegistry.Instance.HeroDataByType[s.Hero];
		foreach (KeyValuePair<string, MShopArmoryRow[]> keyValuePair in this.armoryDictionary)
		{
			if (keyValuePair.Key.ToLower().Equals(runnerCharacter.HeroKey))
			{
				for (int i = 0; i < keyValuePair.Value.Length; i++)
				{
					keyValuePair.Value[i].updateAvailablePicto();
				}
			}
		}
	}

	public UICheckboxCustom checkBox;

	[SerializeField]
	private UITable m_armoryTable;

	[SerializeField]
	private Transform m_armoryRowPrefab;

	private Dictionary<string, MShopArmoryRow[]> armoryDictionary = new Dictionary<string, MShopArmoryRow[]>();
}
