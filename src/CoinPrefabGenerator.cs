/*
 * Holds inspector settings: a coin prefab transform, a half-size flag and twenty string rows
 * numbered 1 to 20. The class has no methods, so nothing here reads or checks these values.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class CoinPrefabGenerator : MonoBehaviour
{
	public Transform coinPrefab;

	public bool useHalfCoinSize;

	public string coinLine1;
	public string coinLine2;
	public string coinLine3;
	public string coinLine4;
	public string coinLine5;
	public string coinLine6;
	public string coinLine7;
	public string coinLine8;
	public string coinLine9;
	public string coinLine10;
	public string coinLine11;
	public string coinLine12;
	public string coinLine13;
	public string coinLine14;
	public string coinLine15;
	public string coinLine16;
	public string coinLine17;
	public string coinLine18;
	public string coinLine19;
	public string coinLine20;
}
