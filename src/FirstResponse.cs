/*
 * Runs startup once from Start. It opens a tracker session, loads saved preferences, keeps the
 * screen awake in landscape, initializes Facebook and AdMob, creates one banner chosen by screen
 * size, and then loads scene 1.
 */
using UnityEngine;

public class FirstResponse : MonoBehaviour
{
    string AdMobPublisherID = "YOUR_ADMOB_PUBLISHER_ID";

    void Start()
    {
        init();
    }

    private void init()
    {
        Tracker.Instance.StartSession();

        PlayerPrefsHelper.Load();

        Screen.sleepTimeout = 0.0f; //Don't let the screen dim by its own
        Screen.orientation = ScreenOrientation.LandscapeLeft; // force a landscape orientation
        FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
        AdMobAndroid.init(AdMobPublisherID);

        // Both banner offsets are multiplied by the screen density. The banner's x is the screen
        // center minus an offset, and its y is the screen height minus an offset.
        float scaleFactor = AdMobAndroid.getScreenDensity();
        if (isTablet())
        {
            AdMobAndroid.createBanner(AdMobAndroidAd.IAB_LEADERBOARD, Screen.width / 2 - 364 * scaleFactor, Screen.height - 90 * scaleFactor);
        }
        else
        {
            AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, Screen.width / 2 - 160 * scaleFactor, Screen.height - 50 * scaleFactor);
        }

        //go to main menu
        Application.LoadLevel(1);
    }

    /// <summary>
    /// A screen counts as a tablet when either side is at least 950 pixels, so the result is the
    /// same in either orientation.
    /// </summary>
    private bool isTablet()
    {
        return (Screen.width >= 950 || Screen.height >= 950);
    }
}
