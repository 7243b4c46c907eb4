using UnityEngine;

/// <summary>
/// The Android back key (Escape) clicks this object's button: OnClick is sent to its object while
/// this component is enabled.
/// </summary>
public class BackButtonListener : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
