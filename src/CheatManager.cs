/*
 * Exposes the local player's coin amount, experience points, aim item count and four runner item
 * counts as integer properties. Coins are read and written directly. Every other setter first
 * reads the current value through its own getter and passes only the difference to the add or
 * pick-up call, so assigning a property means "set to this total". Enabling the component destroys
 * its GameObject.
 */
using UnityEngine;
using brasatia.statistics.core;

[AddComponentMenu("BrasaTia/Utils/CheatManager")]
public class CheatManager : MonoBehaviour
{
	public void OnEnable()
	{
		Destroy(gameObject);
	}
	
	public int PlayerCoins
	{
		get
		{
			return GameManager.localPlayer.statisticsManager.currentCoinAmount;
		}
		set
		{
			GameManager.localPlayer.statisticsManager.currentCoinAmount = value;
		}
	}
	
	public int ExperiencePoints
	{
		get
		{
			return XpProgression.GetCurrentXP();
		}
		set
		{
			// Example: at 120 XP, assigning 150 adds 30, and assigning 100 passes -20.
			int addXP = value - ExperiencePoints;
			XpProgression.AddXP(addXP);
		}
	}
	
	public int AimValue
	{
		get
		{
			return GameManager.localPlayer.aim.count;
		}
		set
		{
			// Same delta scheme: a count of 3 and an assigned 5 calls pickUpItem(2).
			GameManager.localPlayer.aim.pickUpItem(value - AimValue);
		}
	}
	
	public int RunnerFirstCounter
	{
		get
		{
			return RunnerSingleton.Instance.HeadStartItem.count;
		}
		set
		{
			RunnerSingleton.Instance.HeadStartItem.pickUpItem(value - RunnerFirstCounter);
		}
	}
	
	public int RunnerSecondCounter
	{
		get
		{
			return RunnerSingleton.Instance.PotionXpItem.count;
		}
		set
		{
			RunnerSingleton.Instance.PotionXpItem.pickUpItem(value - RunnerSecondCounter);
		}
	}
	
	public int RunnerThirdCounter
	{
		get
		{
			return RunnerSingleton.Instance.DeathCanonItem.count;
		}
		set
		{
			RunnerSingleton.Instance.DeathCanonItem.pickUpItem(value - RunnerThirdCounter);
		}
	}
	
	public int RunnerFourthCounter
	{
		get
		{
			return RunnerSingleton.Instance.ResurrectionItem.count;
		}
		set
		{
			RunnerSingleton.Instance.ResurrectionItem.pickUpItem(value - RunnerFourthCounter);
		}
	}
}
