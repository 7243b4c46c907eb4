using UnityEngine;
using System;

public class Rng
{
	public static System.Random Generator;

	// When set, the generator always starts from the same seed
	private static readonly bool debugPeriod = false;
	/// <summary>
	/// Generator is null until this runs, so call it before any other member.
	/// </summary>
	public static void Reseed()
	{
		if (debugPeriod)
		{
			Generator = new System.Random(123458);
		}
		else
		{
			Generator = new System.Random();
		}
	}
	
	// Returns a number in [0, 1[
	public static float UnitValue
	{
		get
		{
			return (float)Generator.NextDouble();
		}
	}
	
	/// <summary>
	/// max is exclusive, as with System.Random.Next.
	/// </summary>
	public static int Range(int min, int max)
	{
		return Generator.Next(min, max);
	}

	/// <summary>
	/// The result is in [min, max[.
	/// </summary>
	public static float Range(float min, float max)
	{
		return (float)(Generator.NextDouble() * (max-min) + min);
	}
}
