// Stand-in for the AdMob and Facebook Android plug-ins: they print what they were asked.
using UnityEngine;

public enum AdMobAndroidAd
{
	BANNER,
	IAB_LEADERBOARD
}

public static class AdMobAndroid
{
	/// <summary>The device's screen density the plug-in reports.</summary>
	public static float ScreenDensity = 1;

	public static void init(string publisherId)
	{
		Debug.Log("admob: init " + publisherId);
	}

	public static float getScreenDensity()
	{
		return ScreenDensity;
	}

	public static void createBanner(AdMobAndroidAd type, float xPos, float yPos)
	{
		Debug.Log("admob: banner " + type + " at " + xPos + ", " + yPos);
	}

	public static void hideBanner(bool shouldHide)
	{
		Debug.Log("admob: banner " + (shouldHide ? "hidden" : "shown"));
	}
}

public static class FacebookAndroid
{
	public static void init(string appId)
	{
		Debug.Log("facebook: init " + appId);
	}

	public static void showPostMessageDialogWithOptions(string message, string link, string linkName, string linkToImage, string caption)
	{
		Debug.Log("facebook: post dialog \"" + message + "\" " + link + " " + linkName);
	}
}
