/*
 * Each LateUpdate pushes CoveredDistanceComputer.Distance into the numeric display, only when it
 * differs from the last value pushed.
 */
using UnityEngine;

public class MDistanceCounter : MonoBehaviour
{
	[SerializeField]
	private UINumericText _uiNumericText;

	private int _lastInit = -1;

	public void LateUpdate()
	{
		int changed = CoveredDistanceComputer.Distance;
		if (changed != _lastInit)
		{
			_uiNumericText.setValue(changed);
			_lastInit = changed;
		}
	}
}
