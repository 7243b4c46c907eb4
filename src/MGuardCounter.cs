/*
 * Each LateUpdate pushes MGame.runContext.KillCount into the numeric display, only when it changed
 * since the last push.
 */
using UnityEngine;

public class MGuardCounter : MonoBehaviour
{
	[SerializeField]
	private UINumericText _uiNumericText;

	private int _lastInit = -1;

	public void LateUpdate()
	{
		int changed = MGame.runContext.KillCount;
		if (changed != _lastInit)
		{
			_uiNumericText.setValue(changed);
			_lastInit = changed;
		}
	}
}
