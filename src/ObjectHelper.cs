using UnityEngine;

/// <summary>
/// Active-state and hierarchy helpers for game objects.
/// </summary>
public static class ObjectHelper
{
	/// <summary>
	/// Deactivating hides the object only. Activating also brings back its children when none of
	/// them is active (a tree hidden child by child), down the tree.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		go.SetActive(state);
		if (!state)
		{
			return;
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < t.childCount; i++)
		{
			SetActive(t.GetChild(i).gameObject, true);
		}
	}

	/// <summary>
	/// Sets the object's own active flag, leaving its children as they are.
	/// </summary>
	public static void SetActiveSelf(this GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetActive(t.GetChild(i).gameObject, state);
		}
	}

	/// <summary>
	/// True when the object and all its parents are active.
	/// </summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// Instantiates prefab under parent, at the parent's origin with no rotation, unit scale and
	/// the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// Destroyed at the end of the frame; a game object is taken out of its parent at once, as
	/// NGUI's own destroy does, so that a table gathering its children no longer finds it.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj != null)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.transform.parent = null;
			}
			Object.Destroy(obj);
		}
	}

	/// <summary>
	/// The first T on the object or on one of its parents, nearest first; null when none.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	/// <summary>
	/// Gives the object a box collider (kept if there is one) covering its widgets, so touches on
	/// any of them hit it. A widget's extent is its local scale (its size in NGUI) around its centre.
	/// </summary>
	public static void AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
		}
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
		{
			return;
		}
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, 0f);
		foreach (UIWidget widget in widgets)
		{
			Vector3 centre = go.transform.InverseTransformPoint(widget.transform.position);
			Vector3 half = widget.transform.localScale * 0.5f;
			min.x = Mathf.Min(min.x, centre.x - Mathf.Abs(half.x));
			min.y = Mathf.Min(min.y, centre.y - Mathf.Abs(half.y));
			max.x = Mathf.Max(max.x, centre.x + Mathf.Abs(half.x));
			max.y = Mathf.Max(max.y, centre.y + Mathf.Abs(half.y));
		}
		box.center = (min + max) * 0.5f;
		box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
	}
}
