/*
 * Holds the player's coin balance and a double-coins flag, and saves both through PlayerPrefsStore
 * under fixed keys. LoadCoins reads the stored values. AddCoins and SpendCoins change the tally,
 * write the new total back and then raise coinBalancedChanged. SpendCoins also reports the amount
 * spent to the statistics and analytics dispatchers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CoinWallet
{
	private bool _isMegaDoubleEnabled;

	private CoinTally _coins;

	private Action coinBalancedChangedHandlers;

	public bool DoubleCoinsEnabled
	{
		get
		{
			return this._isMegaDoubleEnabled;
		}
		set
		{
			// The flag is saved on every set, so it survives restarts without a separate save
			// call.
			this._isMegaDoubleEnabled = value;
			PlayerPrefsStore.SetBool("PREF_PLAYER_DOUBLE_COINS", value);
		}
	}

	public int TotalCoins
	{
		get
		{
			return this._coins.Value();
		}
	}

	public CoinWallet()
	{
		this._coins = new CoinTally();
		// Starts as an empty handler, so AddCoins and SpendCoins can invoke the delegate even when
		// nobody has subscribed.
		this.coinBalancedChangedHandlers = () => { };
	}

	public event Action coinBalancedChanged
	{
		// Synchronized accessors lock while handlers are combined or removed.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.coinBalancedChangedHandlers = (Action)Delegate.Combine(this.coinBalancedChangedHandlers, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.coinBalancedChangedHandlers = (Action)Delegate.Remove(this.coinBalancedChangedHandlers, value);
		}
	}

	public void LoadCoins()
	{
		// Overwrites whatever the tally held, with 0 when nothing has been stored yet.
		this._coins.SetValue(PlayerPrefsStore.GetInt("PREF_PLAYER_TOTAL_COINS", 0));
		this._isMegaDoubleEnabled = PlayerPrefsStore.GetBool("PREF_PLAYER_DOUBLE_COINS", false);
	}

	public void AddCoins(int iAmount)
	{
		this._coins = CoinTally.Add(this._coins, iAmount);
		PlayerPrefsStore.SetInt("PREF_PLAYER_TOTAL_COINS", this._coins.Value());
		this.coinBalancedChangedHandlers();
	}

	public bool CanAfford(int iPrice)
	{
		// A price equal to the balance counts as affordable: a balance of 100 against a price of
		// 100 gives 0, which passes.
		bool flag = this._coins.Value() - iPrice >= 0;
		return flag;
	}

	public void SpendCoins(int iPrice)
	{
		this._coins = CoinTally.Subtract(this._coins, iPrice);
		PlayerPrefsStore.SetInt("PREF_PLAYER_TOTAL_COINS", this._coins.Value());
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(brasatia.statistics.core.StatisticsEventType.COINS_SPENT, iPrice);
		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.COINS_SPENT, (object)iPrice);
		this.coinBalancedChangedHandlers();
	}
}
