/*
 * Forwards typed get and set calls to Unity's PlayerPrefs; Load records Config.Version under the
 * "Version" key.
 */
using UnityEngine;

public static class PlayerPrefsHelper
{
	public static void Load()
	{
		PlayerPrefs.SetString("Version", Config.Version);
	}
	
	public static void SetInt( string key, int value )
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public static void SetFloat( string key, float value )
	{
		PlayerPrefs.SetFloat(key, value);
	}
	
	public static void SetString( string key, string value )
	{
		PlayerPrefs.SetString(key, value);
	}
	
	/// <summary>
	/// A missing key yields 0, as it does for GetFloat.
	/// </summary>
	public static int GetInt( string key )
	{
		return PlayerPrefs.GetInt(key);
	}
	
	public static float GetFloat( string key )
	{
		return PlayerPrefs.GetFloat(key);
	}
	
	public static string GetString( string key )
	{
		return PlayerPrefs.GetString(key);
	}
}
