/*
 * Drives the player during a run. Each frame it adds score for distance fallen, turns the
 * character around the world's vertical axis from keys or the accelerometer, and tracks sustained
 * turning. Trigger contacts apply pickups and blade hits; a rocket boost, and after it a helmet,
 * absorbs a hit before it kills. The boost is a coroutine that eases
 * ObstacleFactory.SpeedMultiplier and the score multiplier up, holds them, and eases them back. On
 * death it reports the run, deactivates its parent hierarchy and asks GUIController to show game
 * over.
 */
using System;
using System.Collections;
using UnityEngine;

public class Character : MonoBehaviour
{
    public float KeyboardRotationSpeed;
    public float KeyboardDamping;


    public float iPhoneRotationSpeed;
    public float Damping;
    
    public float ScoresPerMeter;

    public GameObject GameOverObject;

    private Transform localTransform;
    private Rigidbody localRigidBody;
    private Transform originalTransform;

    private ObstacleFactory oFactory;

    /// <summary>
    /// Scales score gain. Only SetSpeedMultiplier moves it gradually, and a blade hit during a
    /// boost snaps it back to 1.
    /// </summary>
    private float currentScoreMultiplier = 1f;
    public float RocketScoreMultiplier;
    public float RocketSpeedMultiplier;
    public float RocketDurationTime;
    /// <summary>
    /// Kept across frames so keyboard steering eases in and out instead of jumping.
    /// </summary>
    private Vector3 inputVec = Vector3.zero;

    private bool HasHelmet;
    private bool HasRocket;

    /// <summary>
    /// Degrees turned in one direction without reversing; see checkTurnerAchievement.
    /// </summary>
    private float rotationCounter;

    private DateTime startDateTime;
    
    private Animation characterAnimation;


    void Start ()
    {

        AudioManager.GetAudioManager().PlayGameMusic();
        AudioManager.GetAudioManager().PlayStartGameSound();
        
        localTransform = transform;
        localRigidBody = rigidbody;

        originalTransform = localTransform;

        // Needs a scene object named "Obstacle Spawner"; its current scenario is read when the run
        // ends.
        oFactory = (ObstacleFactory)GameObject.Find("Obstacle Spawner").GetComponent(typeof(ObstacleFactory));

        characterAnimation = (Animation)transform.FindChild("Maxfile").gameObject.GetComponent(typeof(Animation));
        characterAnimation.Play("Idle", PlayMode.StopAll);
    }

    void OnEnable()
    {
        localTransform = originalTransform;
        // Runs on each activation, including when a restart reactivates the hierarchy that OnDeath
        // turned off, so each run gets a new start time and a zero score.
        startDateTime = DateTime.Now;
        HighscoreHelper.ResetScore();
    }

    void Update ()
    {
        // Points per frame are ScoresPerMeter × multiplier × distance fallen. With 2 points per
        // meter, multiplier 1, speed 50 and a 0.02 s frame, that is 2 points.
        HighscoreHelper.AddPoints(ScoresPerMeter * currentScoreMultiplier * Time.deltaTime * ObstacleFactory.GlobalSpeed);

        keepRigidBodyAwake();

        Vector3 rotationVec = getAccelerometerInput();
        // Turning is skipped while paused, which also keeps the division below away from zero.
        // Dividing by timeScale makes the turning rate follow real time rather than scaled game
        // time.
        if ( Time.timeScale > 0 )
        {
            float rotation = rotationVec.y * (Time.deltaTime / Time.timeScale);
            // Rotating around the origin's up axis moves the character in a circle around the
            // world origin rather than spinning it in place.
            localTransform.RotateAround(Vector3.zero, Vector3.up, rotation);
            checkTurnerAchievement(rotation);
        }
    }

    void OnTriggerEnter( Collider other )
    {
        if (other.gameObject.tag == "Cutout")
        {
            return;
        }

        if (other.gameObject.tag == "Woosh")
        {
            Woosh woosh = (Woosh)other.GetComponent(typeof(Woosh));
            woosh.OnCollideWithCharacter();
            return;
        }


        // Woosh and Cutout contacts are handled above; any other tag except Obstacle is ignored.
        if (other.gameObject.tag != "Obstacle")
        {
            return;
        }

        Obstacle obstacle = (Obstacle)other.gameObject.GetComponent(typeof (Obstacle));
        ObstacleFeedback oFeedback = (ObstacleFeedback)other.gameObject.GetComponent(typeof (ObstacleFeedback));

        switch (obstacle.Type)
        {
            //Tot in de vriezer:
            case ObjectType.NormalBlade:
            // A blade hit first drops any boost speed back to 1. A running rocket takes the hit
            // and ends, and the helmet is kept; otherwise a helmet takes the hit and is lost. With
            // neither, the run ends.
            case ObjectType.SpecialBlade:
                oFeedback.ShowFeedback();
                ObstacleFactory.SpeedMultiplier = 1;
                if (HasRocket)
                {
                    AudioManager.GetAudioManager().StopJetpackSound();
                    // Stops DoRocketBoost and any ramp in progress, so the boost's own ending
                    // never runs; its cleanup is done here instead.
                    StopAllCoroutines();
                    HasRocket = false;
                    currentScoreMultiplier = 1;
                    if (HasHelmet)
                    {
                        characterAnimation.Play("Helmet", PlayMode.StopAll);
                    }
                    else
                    {
                        characterAnimation.Play("Idle", PlayMode.StopAll);
                    }
                
                }
                else if (HasHelmet)
                {
                    characterAnimation.Play("Idle", PlayMode.StopAll);
                    HasHelmet = false;
                    AudioManager.GetAudioManager().PlayHelmetCrashSound();
                }
                else
                {
                    OnDeath();
                }
                break;

            
            case ObjectType.SmallStar:
                HighscoreHelper.AddPoints(10f);
                oFeedback.ShowFeedback();
                AudioManager.GetAudioManager().PlaySmallStarSound();
                break;
            
            case ObjectType.BigStar:
                HighscoreHelper.AddPoints(100f);
                oFeedback.ShowFeedback();
                AudioManager.GetAudioManager().PlayBigStarSound();
                break;
            
            case ObjectType.Helmet:
                characterAnimation.Play("Helmet", PlayMode.StopAll);
                HasHelmet = true;
                oFeedback.ShowFeedback();
                AudioManager.GetAudioManager().PlaySmallStarSound();
                break;
            
            case ObjectType.SpeedUp:
                StartRocketEngine();
                oFeedback.ShowFeedback();
                AudioManager.GetAudioManager().PlaySmallStarSound();
                AudioManager.GetAudioManager().StartJetpackSound();
                break;
            
            // Slow-down pickups have no effect.
            case ObjectType.SpeedDown:
                break;

        }
    }

    void OnDeath()
    {
        Tracker.Instance.RegisterGameplay(startDateTime, DateTime.Now, HighscoreHelper.TotalScore, oFactory.CurrentScenario.Name, oFactory.CurrentScenario.Level);

        CameraControl.LockCamera = true;
        ObstacleFactory.SetScenarioSpeed(0);
        CameraControl.LockCamera = false;

        WooshPool.Reset();

        // Deactivating the parent stops Update and coroutines across the whole hierarchy;
        // GUIController's play-again handler reactivates its MainGO.
        gameObject.transform.parent.gameObject.SetActiveRecursively(false);

        StopAllCoroutines();
        GameObject.Find("GUIController").GetComponent<GUIController>().TriggerGameOver();
    }

    void StartRocketEngine()
    {
        // Cancelling first means a second speed pickup restarts the boost timer rather than
        // stacking two boosts.
        StopAllCoroutines();
        StartCoroutine(DoRocketBoost());
    }

    IEnumerator DoRocketBoost()
    {
        HasRocket = true;
        characterAnimation.Play("Rocket", PlayMode.StopAll);

        // The boost eases up over one second, holds for RocketDurationTime, and eases down over
        // one second; with a 3 s duration it lasts about 5 s.
        yield return StartCoroutine(SetSpeedMultiplier(RocketSpeedMultiplier, RocketScoreMultiplier));

        yield return new WaitForSeconds(RocketDurationTime);

        yield return StartCoroutine(SetSpeedMultiplier(1, 1));
        HasRocket=false;

        if (HasHelmet)
        {
            characterAnimation.Play("Helmet", PlayMode.StopAll);
        } else
        {
            characterAnimation.Play("Idle", PlayMode.StopAll);
        }
        AudioManager.GetAudioManager().StopJetpackSound();
    }

    IEnumerator SetSpeedMultiplier( float multiplier, float scoreMultiplier)
    {
        // The ramp starts from the current values, so a ramp that begins partway through another
        // continues smoothly from there.
        float oldMulti = ObstacleFactory.SpeedMultiplier;

        float oldScoreMultiplier = currentScoreMultiplier;

        float currentChangeTime = 0;
        float speedChangeTime = 1;
        // Blends linearly over one second of scaled time: going from multiplier 1 toward 3, the
        // speed multiplier is 2 after 0.5 s. The final assignments snap to the exact targets,
        // because the loop ends before progress reaches 1.
        while ( currentChangeTime < speedChangeTime )
        {
            float progress = currentChangeTime / speedChangeTime;
            ObstacleFactory.SpeedMultiplier = Mathf.Lerp(oldMulti,multiplier,progress);
            currentScoreMultiplier = Mathf.Lerp(oldScoreMultiplier, scoreMultiplier, progress);
            
            currentChangeTime += Time.deltaTime;
            yield return null;
        }
        
        ObstacleFactory.SpeedMultiplier = multiplier;
        currentScoreMultiplier = scoreMultiplier;
    }

    
    private void keepRigidBodyAwake( )
    {
        if (localRigidBody.IsSleeping())
        {
            localRigidBody.WakeUp();
        }
    }

    /// <summary>
    /// Update uses only the y component. While SlideState reports open, the arrow keys steer
    /// through the damped inputVec; otherwise device tilt is used directly.
    /// </summary>
    private Vector3 getAccelerometerInput()
    {
        Vector3 keyboardInput = Vector3.zero;
        Vector3 inputVector = Vector3.zero;

        if ( Input.GetKey(KeyCode.LeftArrow) )
        {
            keyboardInput = new Vector3(0,.5f,0);
            keyboardInput *= KeyboardRotationSpeed;
        }
        if ( Input.GetKey(KeyCode.RightArrow) )
        {
            // This is checked after the left arrow, so holding both keys steers right.
            keyboardInput = new Vector3(0,-.5f,0);
            keyboardInput *= KeyboardRotationSpeed;
        }

        // normal accelerometer input
        if ( !SlideState.Instance.IsOpen() )
        {
            // Tilt is negated in LandscapeRight so that the same physical tilt turns the same way
            // in both landscape orientations.
            Vector3 accelInput = Input.acceleration * iPhoneRotationSpeed;
            
            // reverse
            if( Screen.orientation == ScreenOrientation.LandscapeRight )
				accelInput *= -1;
            
            inputVector = accelInput;
        }
        else
        {
            // Each frame closes KeyboardDamping × deltaTime of the gap: damping 5 at 0.02 s closes
            // 10% per frame, and releasing the keys eases the value back toward zero.
            inputVec = Vector3.Lerp( inputVec, keyboardInput, KeyboardDamping * Time.deltaTime );
            inputVector = inputVec;
        }

        return inputVector;
    }

    /// <summary>
    /// Sums each frame's turn while it keeps one direction; a frame that moves the sum back toward
    /// zero clears it. For example, at 30 a turn of -5 gives 25, which is less than 30 in the
    /// non-negative branch, so the sum resets. Reaching 1080 degrees, three full turns, also resets
    /// it.
    /// </summary>
    private void checkTurnerAchievement ( float rotation )
    {
        // check for turn achievement
        float previousFrameRotationCounter = rotationCounter;
        rotationCounter += rotation;
        
        if (rotationCounter < 0)
        {
            if (previousFrameRotationCounter < rotationCounter)
            {
                rotationCounter = 0;

            }
        }
        else
        {
            if (previousFrameRotationCounter > rotationCounter)
            {
                rotationCounter = 0;
            }
        }

        if (Mathf.Abs(rotationCounter) >= 1080)
        {
            
            rotationCounter = 0;
        }
    }
}
