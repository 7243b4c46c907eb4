using UnityEngine;

/// <summary>
/// The player's one control: a touch (or mouse button 0, or the space key) anywhere on the screen.
/// </summary>
public static class InputManager
{
	/// <summary>
	/// True on the frame the touch begins.
	/// </summary>
	public static bool IsPressed()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			return true;
		}
		return Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space);
	}

	/// <summary>
	/// True while the touch is held, the frame it begins included.
	/// </summary>
	public static bool IsTouched()
	{
		if (Input.touchCount > 0)
		{
			TouchPhase phase = Input.GetTouch(0).phase;
			if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled)
			{
				return true;
			}
		}
		return Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space);
	}

	/// <summary>
	/// Screen position of the touch, or of the mouse without one.
	/// </summary>
	public static Vector3 GetTouchPosition()
	{
		if (Input.touchCount > 0)
		{
			return Input.GetTouch(0).position;
		}
		return Input.mousePosition;
	}
}
