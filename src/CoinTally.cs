/*
 * Holds an integer as that value plus a random per-instance mask, so the stored field never equals
 * the value itself. Value subtracts the mask and SetValue adds it back.
 */
using System;
using UnityEngine;

public class CoinTally
{
	private const int MASK_VALUE = 100000;
	
	private int _mask;
	private int _xoredValue;
	
	public CoinTally()
	{		
		// The mask lies in 0 to 99999.
		_mask = (int)(rng.NextDouble()*MASK_VALUE);
		
		SetValue(0);
	}
	
	private static System.Random rng = new System.Random();
	
	public int Value()
	{
		return _xoredValue - _mask;
	}
	
	public void SetValue(int value)
	{
		_xoredValue = value+_mask;
	}
	
	public override string ToString()
	{
		return Value() + "";
	}
	
	/// <summary>
	/// Add and Subtract change the given instance in place and return that same instance.
	/// </summary>
	public static CoinTally Add(CoinTally number, int value){
		number.SetValue(number.Value()+value);
		return number;
	}
	
	public static CoinTally Subtract(CoinTally number, int value){
		number.SetValue(number.Value()-value);
		return number;
	}
}
