// The stand-in renderer (the host's own API, not NGUI's): one line per shown widget, slider or checkbox, in hierarchy order.
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class ScreenDump
{
	// Lines like `UI Root/Camera/Home/Play/Label  label "PLAY"`, for each object active in the hierarchy
	// holding an enabled widget, a slider, a digit quad, or a component with a bool isChecked (field or property).
	public static string Dump()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in Host.Roots) Walk(root.transform, "", sb);
		return sb.ToString();
	}

	private static void Walk(Transform t, string parentPath, StringBuilder sb)
	{
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy) return;
		string path = parentPath.Length == 0 ? go.name : parentPath + "/" + go.name;
		string parts = "";
		bool shown = false;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb == null || !mb.enabled) continue;
			if (mb is UIWidget)
			{
				shown = true;
				if (mb is UILabel label) parts += "  label \"" + label.text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"") + "\"";
				else if (mb is UISprite sprite) parts += "  sprite " + sprite.spriteName;
			}
			else if (mb is UISlider slider)
			{
				shown = true;
				parts += "  slider " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture);
			}
			else if (mb.GetType().GetField("_digitMeshes", BindingFlags.NonPublic | BindingFlags.Instance) is FieldInfo digits && mb.GetComponent<MeshFilter>() is MeshFilter quad)
			{
				// A digit quad of the game's numeric text: the glyph its mesh draws (10 is the blank one).
				int digit = System.Array.IndexOf((Mesh[])digits.GetValue(mb), quad.mesh);
				shown = true;
				parts += "  digit " + (digit >= 0 && digit < 10 ? digit.ToString() : "-");
			}
			else
			{
				object value = null;
				PropertyInfo pi = mb.GetType().GetProperty("isChecked", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				FieldInfo fi = pi == null ? mb.GetType().GetField("isChecked", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) : null;
				if (pi != null && pi.PropertyType == typeof(bool)) value = pi.GetValue(mb);
				else if (fi != null && fi.FieldType == typeof(bool)) value = fi.GetValue(mb);
				if (value == null) continue;
				shown = true;
				parts += "  checkbox " + ((bool)value ? "on" : "off");
			}
		}
		if (shown) sb.Append(path).Append(parts).Append('\n');
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path, sb);
	}
}
