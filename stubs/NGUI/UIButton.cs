// Stand-in for NGUI 2.x buttons and slider as the game's customised NGUI has them (not NGUI's code): clicks and value changes are passed on by SendMessage.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] private bool mEnabled = true;

	// A disabled button takes no touches: its collider is turned off.
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}

// Sends functionName to target (or to its own object) when clicked or pressed, as trigger says.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target; // null: this object
	public string functionName = "";
	public Trigger trigger = Trigger.OnClick;

	private void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	private void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	private void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}

// A 0..1 value; setting a new value sends functionName to eventReceiver.
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver; // null: nobody is told
	public string functionName = "OnSliderChange";
	[SerializeField] private float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == rawValue) return;
			rawValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
