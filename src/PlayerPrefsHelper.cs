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
	
	public static int GetInt( string key )
	{
		int value = 0;		
		value = PlayerPrefs.GetInt(key);		
				
		return value;
	}
	
	public static float GetFloat( string key )
	{
		float value = 0;		
		value = PlayerPrefs.GetFloat(key);
				
		return value;
	}
	
	public static string GetString( string key )
	{
		string value = string.Empty;		
		value = PlayerPrefs.GetString(key);		
				
		return value;
	}
}
