/*
 * Runs the UI for the menu scene (build index 1) and the game scene (index 2). Button callbacks
 * bring in panels through PanelManager, pause and resume by saving and restoring Time.timeScale,
 * toggle sound through AudioManager, and show or hide the ad banner. Update keeps the sound toggle
 * in step with the audio state, mirrors the running score, and maps Return, Escape and joystick
 * button 3 to the current panel's back or OK action. Character calls TriggerGameOver when a run
 * ends, and play-again reactivates MainGO for the next run.
 */
using UnityEngine;
using System.Collections;

public class GUIController : MonoBehaviour
{

    public UIPanelManager PanelManager;
    public GameObject MainGO;

    public GUIText ScoreText;

    public UIButton SoundToggleOn;
    private GameObject soundToggleOnGO;

    public UIButton SoundToggleOff;
    private GameObject soundToggleOffGO;

    public GameObject QuitButton;
    public GameObject FBButton;

    /// <summary>
    /// {0} receives the score in OnFacebookClick.
    /// </summary>
    private string socialHighscoreTextFormat = "Ha! My highscore in Jimmy Pataya is {0}! Beat THAT!";
    private string socialScoreTextFormat = "Ha! I just scored {0} in Jimmy Pataya! Beat THAT!";

    /// <summary>
    /// The time scale in force when pause was pressed; it starts at 1, so leaving for the menu
    /// without pausing restores normal speed.
    /// </summary>
    private float _oldTimeScale = 1;

    void Start()
    {
        if (SoundToggleOn != null)
        {
            soundToggleOnGO = SoundToggleOn.gameObject;
            soundToggleOffGO = SoundToggleOff.gameObject;
        }
    }

    void Update()
    {
        // When both buttons are showing, the one that does not match the audio state is hidden,
        // leaving exactly one.
        if ( soundToggleOnGO.active && soundToggleOffGO.active)
        {
            if ( AudioManager.GetAudioManager().IsAudioEnabled )
            {
                soundToggleOnGO.active = true;
                soundToggleOffGO.active = false;
            }
            else 
            {
                soundToggleOffGO.active = true;
                soundToggleOnGO.active = false;
            }   
        }

        // Unity's bool check on an object is false when the object is unassigned or destroyed.
        if ( ScoreText )
        {
            ScoreText.text = HighscoreHelper.TotalScore.ToString();
        }

        //Handling BackButton and OK Button of controller

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown("joystick button 3") || Input.GetKeyDown(KeyCode.Escape) )
        {
            // In the menu scene, the key closes Credits or leaves the comic for the main menu;
            // other panels ignore it.
            if ( Application.loadedLevel == 1 )
            {
                if ( PanelManager.CurrentPanel )
                {
                    // Specific: CreditsPanel
                    if ( PanelManager.CurrentPanel.name == "CreditsPanel" )
                    {
                        OnCreditsClose();    
                    }
                    else if ( PanelManager.CurrentPanel.name == "ComicPanel" )
                    {
                        PanelManager.BringIn("MainMenuPanel");
                        _playButtonClick();
                    }
                }
            }
            else if ( Application.loadedLevel == 2 )
            {
                if ( PanelManager.CurrentPanel )
                {
                    // In the game scene, joystick button 3 does not pause from the HUD, but it
                    // still resumes from the pause menu and leaves the game-over panel.
                    if ( PanelManager.CurrentPanel.name == "HUDPanel" && !Input.GetKeyDown("joystick button 3") )
                    {
                        OnPauseClick();
                    }
                    else if( PanelManager.CurrentPanel.name == "IngameMenuPanel" )
                    {
                        OnResumeClick();
                    }
                    else if( PanelManager.CurrentPanel.name == "GameOverMenuPanel" )
                    {
                        OnMenuClick();
                    }
                }
            }
        }
    }

    void OnLevelWasLoaded( int level )
    {
        if ( level == 1 )
        {
            AudioManager.GetAudioManager().PlayMenuMusic();
            // Loading the menu scene restarts the menu music and shows the banner again, since
            // starting a game hid it.
            AdMobAndroid.hideBanner(false);
        }
    }

    void _playButtonClick()
    {
        AudioManager.GetAudioManager().PlayButtonSound();
    }

    public void OnStartGame1Click()
    {
        _playButtonClick();
        PanelManager.BringIn ("ComicPanel");
    }

    public void OnSoundToggleClick()
    {
        // The click plays before the toggle, so it is heard only when sound is being switched off.
        _playButtonClick();
        AudioManager.GetAudioManager().ToggleAudioEnabled();

        if (AudioManager.GetAudioManager().IsAudioEnabled)
        {
            soundToggleOnGO.active = true;
            // While SlideState reports open, the visible toggle is set to ACTIVE and the hidden
            // one to NORMAL.
            if( SlideState.Instance.IsOpen() )
                SoundToggleOn.SetState((int)UIButton.CONTROL_STATE.ACTIVE);
            soundToggleOffGO.active = false;
            if( SlideState.Instance.IsOpen() )
                SoundToggleOff.SetState((int)UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
            soundToggleOffGO.active = true;
            if( SlideState.Instance.IsOpen() )
                SoundToggleOff.SetState((int)UIButton.CONTROL_STATE.ACTIVE);
            soundToggleOnGO.active = false;
            if( SlideState.Instance.IsOpen() )
                SoundToggleOn.SetState((int)UIButton.CONTROL_STATE.NORMAL);
        }
    }

    public void OnCreditsClick()
    {
        _playButtonClick();
        PanelManager.BringIn("CreditsPanel");
    }

    public void OnQuitClick()
    {
        Application.Quit();    
    }

    public void OnStarGame2Click()
    {
        _playButtonClick();
        AdMobAndroid.hideBanner(true);
        // The loading panel is brought in before LoadLevel swaps to the "Main" scene.
        PanelManager.BringIn("LoadingPanel");
        Application.LoadLevel("Main");
    }

    public void OnPauseClick()
    {
        _playButtonClick();
        PanelManager.BringIn ("IngameMenuPanel");
        // Saving the old scale lets resume restore it exactly; a scale of 0 freezes any motion
        // driven by deltaTime.
        _oldTimeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    public void OnResumeClick()
    {
        _playButtonClick();
        PanelManager.BringIn ("HUDPanel");
        Time.timeScale = _oldTimeScale;
    }

    public void OnMenuClick()
    {
        AdMobAndroid.hideBanner(false);
        _playButtonClick();
        // Time.timeScale is global and carries across scene loads, so it is restored before the
        // menu loads.
        Time.timeScale = _oldTimeScale;
        Application.LoadLevel("StartMenu");
    }

    public void OnPlayAgainClick()
    {
        AdMobAndroid.hideBanner(true);
        _playButtonClick();
        PanelManager.BringIn ("HUDPanel");
        // Clears pooled woosh objects from the last run before reactivating MainGO, which runs
        // OnEnable on its components again.
        WooshPool.Reset();
        MainGO.SetActiveRecursively(true);
    }

    public void OnShareClick()
    {
        // Only plays the click sound.
        _playButtonClick();
    }

    public void OnFacebookClick()
    {
        _playButtonClick();
        string msg = string.Empty;

        // The menu posts the best stored score; the game scene posts the score of the run that
        // just ended.
        if( Application.loadedLevel == 1 )
        {
            msg = string.Format( socialHighscoreTextFormat, HighscoreHelper.HighestScore );
        }
        else
        {
            msg = string.Format( socialScoreTextFormat, HighscoreHelper.TotalScore );
        }


        FacebookAndroid.showPostMessageDialogWithOptions( msg, "http://share.example/game", "Jimmy Pataya", string.Empty, string.Empty );
    }

    public void OnCreditsClose()
    {
        _playButtonClick();
        PanelManager.BringIn( "MainMenuPanel" );
    }

    /// <summary>
    /// The score is kept until the next run starts, so the game-over panel can share it. The crash
    /// sound is delayed so it plays after the panel starts to come in.
    /// </summary>
    public void TriggerGameOver()
    {
        AdMobAndroid.hideBanner(false);
        // The crash sound is scheduled 0.55 s ahead, measured in scaled time.
        StartCoroutine(PlayCrashAfter(.55f));

        PanelManager.BringIn("GameOverMenuPanel");
        
        TextMesh score = GameObject.Find("TxtScore").GetComponent<TextMesh>();
        score.text = HighscoreHelper.TotalScore.ToString();

        TextMesh high = GameObject.Find("TxtHighscore").GetComponent<TextMesh>();
        // This is computed before SubmitHighscore runs, so taking the max shows a new record even
        // though HighestScore may not hold it yet.
        high.text = Mathf.Max(HighscoreHelper.HighestScore, HighscoreHelper.TotalScore).ToString();

        HighscoreHelper.SubmitHighscore(HighscoreHelper.TotalScore);
    }

    private IEnumerator PlayCrashAfter( float seconds )
    {
        yield return new WaitForSeconds(seconds);
        // PlayHelmetCrashSound also stops the jetpack loop.
        AudioManager.GetAudioManager().PlayHelmetCrashSound();
    }
}
