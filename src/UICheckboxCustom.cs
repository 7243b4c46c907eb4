using UnityEngine;

/// <summary>
/// Checkbox or radio button (when radioButtonRoot is set: checking it unchecks the other checkboxes
/// under that root, and clicking a checked one leaves it checked). A click sends functionName with
/// the new state to eventReceiver (or to this object); setting isChecked directly sends nothing.
/// </summary>
public class UICheckboxCustom : MonoBehaviour
{
	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField] private bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set { mChecked = value; }
	}

	public void OnClick()
	{
		if (radioButtonRoot != null && isChecked)
		{
			return;
		}

		isChecked = !isChecked;

		if (isChecked && radioButtonRoot != null)
		{
			foreach (UICheckboxCustom other in radioButtonRoot.GetComponentsInChildren<UICheckboxCustom>(true))
			{
				if (other != this && other.radioButtonRoot == radioButtonRoot)
				{
					other.isChecked = false;
				}
			}
		}

		if (!string.IsNullOrEmpty(functionName))
		{
			(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, isChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
