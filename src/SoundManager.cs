/*
 * Provides a single persistent audio hub that survives scene loads. It has two kinds of output:
 * the AudioSource components on its own object, used for background music and some effects, and
 * inGameLoopAudioSource, used for gameplay effects. Start applies the isSound mute flag to the
 * first two AudioSources and picks a background clip. Most effect methods first stop
 * inGameLoopAudioSource, so a new effect cuts off the previous one. The Play*Background and
 * PlayEndGameSound methods only assign a clip; something else has to call Play.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : Singleton<SoundManager>
{

    /// <summary>
    /// Shared by every gameplay effect method: the looping ones call Play with the clip set, and
    /// the others use PlayOneShot.
    /// </summary>
    public AudioSource inGameLoopAudioSource;
    public bool isMultipleSounds;
    public AudioClip button1ClickSound;
    public AudioClip buttonClickSound;
    public AudioClip levelFailedSound;
    public AudioClip levelSuccessSound;
    public AudioClip popUpSound;
    public AudioClip iapSuccessSound;
    public AudioClip dailyBonusSound;
    public AudioClip TableItemSound;
    public AudioClip TraySound;
    public AudioClip tweezerApplySound;
    public AudioClip popperSound;
    public AudioClip trashSound;
    public AudioClip cameraSound;
    public AudioClip creamApplySound;
    public AudioClip showerSound;
    public AudioClip maskSound;
    public AudioClip menuBGSound;
    public AudioClip gameBGSound;
    public AudioClip endGameBGSound;
    public bool isSound = true;

    /// <summary>
    /// Keeps this object, and with it the AudioSources the panels index into, alive when scenes
    /// change.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // isSound is read only here, so changing it later through the mute methods affects only
        // the AudioSource that GetComponent returns.
        if (!isSound)
        {
            GetComponents<AudioSource>()[0].mute = true;
            GetComponents<AudioSource>()[1].mute = true;
        }
        else
        {
            GetComponents<AudioSource>()[0].mute = false;
            GetComponents<AudioSource>()[1].mute = false;
        }

        if (isMultipleSounds)
        {
            PlayMenuBackgroundSound();
        }
        else
        {
            PlayBackgroundSound();
        }

        // This block runs only if source 0 is already playing, such as with playOnAwake; it
        // restarts both sources and leaves only the first enabled.
        if (GetComponents<AudioSource>()[0].isPlaying)
        {
            GetComponents<AudioSource>()[0].Play();
            GetComponents<AudioSource>()[1].Play();
            GetComponents<AudioSource>()[0].enabled = true;
            GetComponents<AudioSource>()[1].enabled = false;
        }
    }

    /// <summary>
    /// Stops whatever is on the loop source before starting the mask clip; a missing clip leaves
    /// the source stopped and silent.
    /// </summary>
    public void PlayMaskSound()
    {
        StopInGameLoop();
        if (maskSound)
        {
            inGameLoopAudioSource.clip = maskSound;
            inGameLoopAudioSource.Play();
        }
    }

    public void PlayShowerSound()
    {
        StopInGameLoop();
        if (showerSound)
        {
            inGameLoopAudioSource.clip = showerSound;
            inGameLoopAudioSource.Play();
        }
    }

    public void PlayCreamApplySound()
    {
        StopInGameLoop();
        if (creamApplySound)
        {
            inGameLoopAudioSource.clip = creamApplySound;
            inGameLoopAudioSource.Play();
        }
    }

    /// <summary>
    /// Called first by most effect methods, so two of those effects never overlap on the loop
    /// source.
    /// </summary>
    public void StopInGameLoop()
    {
        inGameLoopAudioSource.Stop();
    }

    /// <summary>
    /// Only assigns the clip; whatever was playing keeps playing until Play is called on that
    /// source.
    /// </summary>
    public void PlayBackgroundSound()
    {
        if (gameBGSound)
            GetComponent<AudioSource>().clip = gameBGSound;
    }

    public void PlayEndGameSound()
    {
        if (endGameBGSound)
            GetComponent<AudioSource>().clip = endGameBGSound;
    }

    public void PlayMenuBackgroundSound()
    {
        if (menuBGSound)
            GetComponent<AudioSource>().clip = menuBGSound;
    }

    /// <summary>
    /// The clip is assigned as well as passed to PlayOneShot, so a later Play on the loop source
    /// would replay this sound.
    /// </summary>
    public void PlayCameraSound()
    {
        StopInGameLoop();
        if (cameraSound)
        {
            inGameLoopAudioSource.clip = cameraSound;
            inGameLoopAudioSource.PlayOneShot(cameraSound);
        }
    }

    public void PlayPopperSound()
    {
        StopInGameLoop();
        if (popperSound)
        {
            inGameLoopAudioSource.clip = popperSound;
            inGameLoopAudioSource.PlayOneShot(popperSound);
        }
    }

    public void PlayButtonSound()
    {
        StopInGameLoop();
        if (buttonClickSound)
        {
            inGameLoopAudioSource.clip = buttonClickSound;
            inGameLoopAudioSource.PlayOneShot(buttonClickSound);
        }
    }

    /// <summary>
    /// Unlike PlayButtonSound, this does not stop the loop source first, so the click plays over
    /// any running effect.
    /// </summary>
    public void PlayButton1Sound()
    {
        if (button1ClickSound)
        {
            inGameLoopAudioSource.clip = button1ClickSound;
            inGameLoopAudioSource.PlayOneShot(button1ClickSound);
        }
    }

    public void PlayTrashSound()
    {
        StopInGameLoop();
        if (trashSound)
        {
            inGameLoopAudioSource.clip = trashSound;
            inGameLoopAudioSource.PlayOneShot(trashSound);
        }
    }

    public void playTableItemSound()
    {
        StopInGameLoop();
        if (TableItemSound)
        {
            inGameLoopAudioSource.clip = TableItemSound;
            inGameLoopAudioSource.PlayOneShot(TableItemSound);
        }
    }

    public void playTraySound()
    {
        StopInGameLoop();
        if (TraySound)
        {
            inGameLoopAudioSource.clip = TraySound;
            inGameLoopAudioSource.PlayOneShot(TraySound);
        }
    }

    public void PlayTweazerSound()
    {
        StopInGameLoop();
        if (tweezerApplySound)
        {
            inGameLoopAudioSource.clip = tweezerApplySound;
            inGameLoopAudioSource.PlayOneShot(tweezerApplySound);
        }
    }

    /// <summary>
    /// These one-shots go to the object's own AudioSource rather than the loop source, so they play
    /// over the music without stopping any effect.
    /// </summary>
    public void PlayLevelFailedSound()
    {
        if (levelFailedSound)
            GetComponent<AudioSource>().PlayOneShot(levelFailedSound);
    }

    public void PlayLevelCompleteSound()
    {
        if (levelSuccessSound)
            GetComponent<AudioSource>().PlayOneShot(levelSuccessSound);
    }              

    public void PlayPopUpSound()
    {
        if (popUpSound)
            GetComponent<AudioSource>().PlayOneShot(popUpSound);
    }

    public void PlayIAPSucessSound()
    {
        if (iapSuccessSound)
            GetComponent<AudioSource>().PlayOneShot(iapSuccessSound);
    }

    public void PlayDailyBonusSound()
    {
        if (dailyBonusSound)
            GetComponent<AudioSource>().PlayOneShot(dailyBonusSound);
    }

    /// <summary>
    /// Mutes only the AudioSource that GetComponent returns and records the state in isSound; Start
    /// reads that flag only once, at startup.
    /// </summary>
    public void PlayMuteSound()
    {
        isSound = false;
        GetComponent<AudioSource>().mute = true;
    }

    public void PlayUnMuteSound()
    {
        isSound = true;
        GetComponent<AudioSource>().mute = false;
    }

}
