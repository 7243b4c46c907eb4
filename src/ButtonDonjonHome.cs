/*
 * Pins the button to the left edge of the virtual screen when it wakes, and swaps its arrow sprite
 * between the normal and pressed frames as it is pressed and released.
 */
using UnityEngine;

public class ButtonDonjonHome : MonoBehaviour
{
	[SerializeField]
	private exSprite m_spriteButtonDonjon;

	private void Awake()
	{
		// Start half the virtual width to the left of centre, then add back half the collider
		// width, so the collider's left edge sits on the screen edge.
		float widthButtonDonjonMenu = -UIManager.VirtualScreenSize.x * 0.5f;
		widthButtonDonjonMenu += GetComponent<BoxCollider>().size.x * 0.5f;
		transform.localPosition = new Vector3(widthButtonDonjonMenu, transform.localPosition.y, transform.localPosition.z);
	}

	//UIButton Callbacks
	private void OnPress( bool isPressed )
	{
		int index = m_spriteButtonDonjon.atlas.GetIndexByName( isPressed ? "decor_intro_donjon_arrow_pressed" : "decor_intro_donjon_arrow" );
		m_spriteButtonDonjon.SetSprite(m_spriteButtonDonjon.atlas, index, false);
	}
}
