using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Small helpers: moving an object along one axis, time stamps, number text, shuffling, and a
/// debug report of the textures held in memory.
/// </summary>
public static class DiagnosticsHelper
{
	private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static void SetGameObjectPositionX(this Transform t, float x)
	{
		Vector3 position = t.position;
		position.x = x;
		t.position = position;
	}

	public static void SetGameObjectPositionX(GameObject go, float x)
	{
		SetGameObjectPositionX(go.transform, x);
	}

	public static void SetGameObjectPositionY(this Transform t, float y)
	{
		Vector3 position = t.position;
		position.y = y;
		t.position = position;
	}

	public static void SetGameObjectPositionY(GameObject go, float y)
	{
		SetGameObjectPositionY(go.transform, y);
	}

	public static void SetGameObjectLocalPositionX(this Transform t, float x)
	{
		Vector3 position = t.localPosition;
		position.x = x;
		t.localPosition = position;
	}

	public static void SetGameObjectLocalPositionY(this Transform t, float y)
	{
		Vector3 position = t.localPosition;
		position.y = y;
		t.localPosition = position;
	}

	/// <summary>
	/// Whole seconds since 1970-01-01 UTC.
	/// </summary>
	public static int ConvertToTimestamp(DateTime date)
	{
		return (int)(date.ToUniversalTime() - s_epoch).TotalSeconds;
	}

	/// <summary>
	/// Digits in groups of three, e.g. 1234567 gives "1,234,567".
	/// </summary>
	public static string FormatNumber(long value)
	{
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Shuffles in place (Fisher-Yates) with Unity's random generator.
	/// </summary>
	public static void ShuffleList<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}

	/// <summary>
	/// Logs which texture resources of the texture manager are loaded, then their count.
	/// </summary>
	public static void ShowIntenseTextureUsage()
	{
		ZaltevikTextureManager manager = SingletonMonoBehaviour<ZaltevikTextureManager>.Instance;
		if (manager == null)
		{
			return;
		}
		int loaded = 0;
		foreach (FieldInfo field in typeof(ZaltevikTextureManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value = field.GetValue(manager);
			ZaltevikTextureManager.TextureResource[] resources = value as ZaltevikTextureManager.TextureResource[];
			if (value is ZaltevikTextureManager.TextureResource)
			{
				resources = new ZaltevikTextureManager.TextureResource[] { (ZaltevikTextureManager.TextureResource)value };
			}
			if (resources == null)
			{
				continue;
			}
			foreach (ZaltevikTextureManager.TextureResource resource in resources)
			{
				if (resource != null && resource.material != null && resource.material.mainTexture != null)
				{
					loaded++;
					Debug.Log("Texture loaded: " + field.Name + " " + resource.path);
				}
			}
		}
		Debug.Log("Textures loaded: " + loaded);
	}
}
