/*
 * Resolves named layers to their indices once and keeps them in static fields; Init is public so
 * the fields can be filled before Awake runs.
 */
using UnityEngine;

public class LayerManager : MonoBehaviour
{

	public static int UILayer;
	public static int CoinTriggerLayer;
	public static int MiniGameWheelArrowLayer;
	public static int IgnoreDecorBlocSizeLayer;

	void Awake()
	{
		Init();
	}

	public static void Init()
	{
		UILayer = LayerMask.NameToLayer ("2D UI");
		CoinTriggerLayer = LayerMask.NameToLayer ("CoinTrigger");
		MiniGameWheelArrowLayer = LayerMask.NameToLayer ("WheelArrow");
		IgnoreDecorBlocSizeLayer = LayerMask.NameToLayer ("IgnoreDecorBlocSize");
	}
}
