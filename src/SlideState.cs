/*
 * Watches the Android configuration's navigationHidden value on a few matched device models. It
 * reports whether that value reads open or closed, or has changed since the last frame. On any
 * other device, every query returns false.
 */
using UnityEngine;

public class SlideState : SingletonMonoBehaviour<SlideState> {

    private const int NAVIGATIONHIDDEN_UNDEFINED                = 0;
    private const int NAVIGATIONHIDDEN_NO                       = 1;
    private const int NAVIGATIONHIDDEN_YES                      = 2;
	
	private AndroidJavaObject currentConfig;
	private int prevState;
	private int state;
	private int SonyEricssonDevice;
	
    void Start () {
	}
	
	void Awake()
	{
		base.Awake();
		// The model match is also saved as 1 or 0 in PlayerPrefs.
		if((SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800")) || (SystemInfo.deviceModel.Contains("Z1i")))
        {
            PlayerPrefs.SetInt("SonyEricssonDevice", 1);
            SonyEricssonDevice = 1;
			
            InitAndroidConfigLink();
        }
        else
        {
            PlayerPrefs.SetInt("SonyEricssonDevice", 0);
            SonyEricssonDevice = 0;
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(SonyEricssonDevice == 1)
		{
            // Keeping the previous frame's value lets JustOpened and JustClosed fire only in the
            // frame where the value changes.
            prevState = state;
	        state = currentConfig.Get<int>("navigationHidden");
		}
	}
	
	void InitAndroidConfigLink() {
		using(AndroidJavaClass javaclassUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			// Reaches the Configuration through currentActivity.getResources().getConfiguration();
			// Update then reads its navigationHidden field every frame.
			AndroidJavaObject currentActivity = javaclassUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject res = currentActivity.Call<AndroidJavaObject>( "getResources" );
			currentConfig = res.Call<AndroidJavaObject>("getConfiguration");
		}
	}

	
    public bool JustOpened() 
	{
        return SonyEricssonDevice == 1 && ((prevState != state) && IsOpen());
    }

    public bool JustClosed() 
	{
        return SonyEricssonDevice == 1 && ((prevState != state) && IsClosed());
    }

    public bool IsOpen() 
	{
        return SonyEricssonDevice == 1 && state == NAVIGATIONHIDDEN_NO;
    }

    public bool IsClosed() 
	{
        // Any value other than NAVIGATIONHIDDEN_NO, including the undefined 0, counts as closed.
        return SonyEricssonDevice == 1 && !(state == NAVIGATIONHIDDEN_NO);
    }
}
