using UnityEngine;

/// <summary>
/// The game's local save, kept through PlayerPrefs. Get leaves the value untouched and returns
/// false when the key is missing. uint values are stored as their int bit pattern and ulong
/// values as text, since PlayerPrefs holds only int, float and string.
/// </summary>
public static class elGameConfig
{
	public static bool Get(string key, ref int value)
	{
		if (!PlayerPrefs.HasKey(key))
			return false;
		value = PlayerPrefs.GetInt(key);
		return true;
	}

	public static bool Get(string key, ref uint value)
	{
		if (!PlayerPrefs.HasKey(key))
			return false;
		value = unchecked((uint)PlayerPrefs.GetInt(key));
		return true;
	}

	public static bool Get(string key, ref ulong value)
	{
		ulong result;
		if (!PlayerPrefs.HasKey(key) || !ulong.TryParse(PlayerPrefs.GetString(key), out result))
			return false;
		value = result;
		return true;
	}

	public static bool Get(string key, ref string value)
	{
		if (!PlayerPrefs.HasKey(key))
			return false;
		value = PlayerPrefs.GetString(key);
		return true;
	}

	public static void Set(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void Set(string key, uint value)
	{
		Set(key, unchecked((int)value));
	}

	public static void Set(string key, ulong value)
	{
		Set(key, value.ToString());
	}

	public static void Set(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void Delete(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}
