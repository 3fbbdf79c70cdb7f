/*
 * Lazily creates one persistent sound player from a prefab and routes the game's audio through it.
 * Background music plays on the main AudioSource, one-shot effects are layered over that same
 * source, and a looping jetpack sound plays on a child source. One enabled flag gates effects,
 * starting music and the jetpack, so callers can trigger sounds freely. GetAudioManager must be
 * the entry point, because it is what runs Init and fills both source references.
 */
using UnityEngine;

/// <summary>
/// Singleton class for playing sounds
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    //Singleton reference
    private static AudioManager _audioManager;
	private bool _isAudioEnabled;

    public AudioClip ButtonClickSound;
    public AudioClip GameOverSound;
    public AudioClip WooshSound;
    public AudioClip[] IntermezzoSounds;
    public AudioClip[] StartGameSounds;
    public AudioClip MenuMusic;
    public AudioClip GameMusic;

    public AudioClip SmallStarSound;
    public AudioClip BigStarSound;
    public AudioClip HelmetCrashSound;
    public AudioClip JetpackSound;

    private int intermezzoIndex;

    private AudioSource _audioSource;
    private AudioSource _jetSource;
	
	public static AudioManager GetAudioManager()
	{
		if(_audioManager == null)
		{
			Object prefab = Resources.Load("Prefabs/AudioManager");
			GameObject AudioManagerGO = (GameObject)Instantiate(prefab);
			// Instantiate appends a clone suffix to the name, so the prefab's name is copied back
			// onto the new object.
			AudioManagerGO.name = prefab.name;
			_audioManager = (AudioManager)AudioManagerGO.GetComponent(typeof(AudioManager));
			_audioManager.Init();
		}
		return _audioManager;
	}

	public bool IsAudioEnabled
	{
		get
		{
			return _isAudioEnabled;
		}
	}


    private void Init()
    {
        DontDestroyOnLoad(gameObject);

        _audioSource = audio;
		
		// Audio starts enabled on every creation, and the current clip begins playing at once.
		EnableAudio();

        // Expects a child named JetSoundEmitter with its own AudioSource, so the jetpack loop can
        // be stopped without touching the music.
        _jetSource = transform.FindChild("JetSoundEmitter").GetComponent<AudioSource>();
		
		if ( _audioSource.volume <= 0 )
		{
			Debug.LogWarning("Audio volume is 0!");
		}
    }

    public void PlayBackgroundMusic()
    {
        _audioSource.Play();
    }

    public void StopBackgroundMusic()
    {
        _audioSource.Stop();
    }

    public void PlayAudioClip( AudioClip clip )
    {
        PlayAudioClip( clip, 1 );
    }

    public void PlayAudioClip( AudioClip clip, float Volume )
    {
        if ( IsAudioEnabled )
        {
            // PlayOneShot mixes the clip over the playing music instead of replacing it; Volume is
            // a scale, so the crash sound's 2 doubles it.
            _audioSource.PlayOneShot( clip, Volume );
        }
    }

	public void DisableAudio()
	{
		StopBackgroundMusic();
		_isAudioEnabled = false;
	}
	
	public void EnableAudio()
	{
        PlayBackgroundMusic();
		_isAudioEnabled = true;
	}
	
	public void ToggleAudioEnabled()
	{
		// The flag is flipped first only to choose the branch; EnableAudio and DisableAudio then
		// set it to that same value while starting or stopping the music.
		_isAudioEnabled = !_isAudioEnabled;
		
		if ( _isAudioEnabled )
		{
			EnableAudio();
		}
		else
		{
			DisableAudio();
		}
	}

    public void PlayButtonSound()
    {
        PlayAudioClip ( ButtonClickSound );
    }

    public void PlayGameOverSound()
    {
        PlayAudioClip(GameOverSound);
    }

    public void PlayIntermezzoSound()
    {
        // Plays the clips in array order and wraps around: with 3 clips the index goes 0, 1, 2 and
        // then back to 0, at which point the array is passed to ObstacleFactory.Randomize before
        // the next pass. An empty array throws on the first call.
        PlayAudioClip(IntermezzoSounds[intermezzoIndex]);

        intermezzoIndex++;
        if (intermezzoIndex > IntermezzoSounds.Length - 1)
        {
            intermezzoIndex = 0;
            ObstacleFactory.Randomize(IntermezzoSounds);
        }
    }

    public void PlayStartGameSound()
    {
        // The int overload of Random.Range excludes the upper bound, so any index from 0 to Length
        // - 1 can be picked.
        PlayAudioClip(StartGameSounds[Random.Range(0, StartGameSounds.Length)]);
    }

    public void PlayMenuMusic()
    {
        // The clip is swapped even while audio is off, so a later EnableAudio starts the right
        // music.
        _audioSource.clip = MenuMusic;
        if( IsAudioEnabled )
            PlayBackgroundMusic();
    }

    public void PlayGameMusic()
    {
        _audioSource.clip = GameMusic;
        if (IsAudioEnabled)
            PlayBackgroundMusic();
    }

    public void PlayWooshSound()
    {
        PlayAudioClip(WooshSound);
    }

    public void PlaySmallStarSound()
    {
        PlayAudioClip(SmallStarSound);
    }

    public void PlayBigStarSound()
    {
        PlayAudioClip(BigStarSound);
    }

    public void PlayHelmetCrashSound()
    {
        StopJetpackSound();
        PlayAudioClip(HelmetCrashSound,2f);
    }


    public void StartJetpackSound()
    {
        if (!IsAudioEnabled) return;

        _jetSource.Play();
    }

    public void StopJetpackSound()
    {
        _jetSource.Stop();
    }
}
