// Stand-in for NGUI 2.x panels, root, table, draggable panel and camera as the game's customised NGUI has them (not NGUI's code): values held, no drawing, no layout.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] private float mAlpha = 1f;
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

// Scales the UI to a fixed virtual height whatever the screen.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }
	// Virtual units per screen pixel.
	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; } }
}

// Lists its children; laying them out is left out (nothing is drawn).
public class UITable : MonoBehaviour
{
	public bool repositionNow;
	private readonly List<Transform> mChildren = new List<Transform>();

	// The child transforms in hierarchy order, gathered again by Reposition or when the list is empty.
	public List<Transform> children
	{
		get
		{
			if (mChildren.Count == 0) Gather();
			return mChildren;
		}
	}

	public void Reposition() { Gather(); }

	private void Gather()
	{
		mChildren.Clear();
		for (int i = 0; i < transform.childCount; i++) mChildren.Add(transform.GetChild(i));
	}

	private void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	// Scrolls the content back to its start; there is no scrolling here.
	public void ResetPosition() { }
}

// No 3D UI is drawn, so a touch never hits a widget: clicks reach buttons as SendMessage("OnClick").
public class UICamera : MonoBehaviour
{
	public static bool showTooltips = true;

	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = default(RaycastHit);
		return false;
	}
}
