// Stand-in for the PlayerPrefsX add-on: string arrays kept in PlayerPrefs as JSON text. Not the
// add-on itself.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetStringArray(string key, string[] values)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
	}

	/// <summary>The saved array, or an empty one when the key is absent.</summary>
	public static string[] GetStringArray(string key)
	{
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
	}
}
