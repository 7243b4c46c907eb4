/*
 * On Awake, publishes two UI values as statics: the virtual screen size taken from the UI root and
 * a transparent coloured shader.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static Shader TransparentColoredShader;

	public static Vector2 VirtualScreenSize;

	[SerializeField]
	private UIRoot m_root;

	public UIManager()
	{
	}

	private void Awake()
	{
		// Width is screen pixels times the root's pixel size adjustment; height is the root's
		// active height.
		UIManager.VirtualScreenSize = new Vector2((float)Screen.width * this.m_root.pixelSizeAdjustment, (float)this.m_root.activeHeight);
		UIManager.TransparentColoredShader = Shader.Find("Unlit/Transparent Colored");
	}
}
