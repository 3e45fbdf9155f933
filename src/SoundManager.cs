/*
 * Plays sound effects and music from a singleton that survives scene loads. Effects use the
 * AudioSource on this object, while music and wheel music use two serialized sources that can
 * crossfade. Each entry point first checks the player's sound or music setting in DataController,
 * and isFading keeps PlayMusic from cutting into a FadeMusic dip.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Core.Purchaser;
using Core.CloudBackup;
using SmartLocalization;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    public AudioClip soundButton;
    public AudioClip soundAchievement;
    public AudioClip soundLose;
    public AudioClip soundWin;
    public AudioClip soundPin;
    public AudioClip soundPinJoin;
    public AudioClip soundDialogIn;
    public AudioClip soundCardChange;
    public AudioClip soundWheel;
    public AudioClip soundCircleWin;
    public AudioClip soundCircleLose;
    public AudioClip coinsRepeat;
    public AudioClip coinsEnd;

    [SerializeField]
    AudioSource musicSource;
    [SerializeField]
    AudioSource wheelSource;

    private AudioSource audioSource;

    /// <summary>
    /// Set while FadeMusic's dip-and-restore runs. PlayMusic returns early while it is true.
    /// </summary>
    private bool isFading;

    /// <summary>
    /// Holds the handle of the last coin-sound coroutine, which PlaySound and PlaySoundDelayed
    /// check so they can stop it.
    /// </summary>
    private Coroutine soundCoroutine;

    private void Awake()
    {
        // A second instance is destroyed at once, so Instance keeps the first one.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public bool IsSoundPlaying()
    {
        return audioSource.isPlaying;
    }

    public void PlaySound(AudioClip audio)
    {
        if (DataController.PlayerData.IsSounds())
        {
            if (soundCoroutine != null)
            {
                StopCoroutine(soundCoroutine);
                // The coin loop leaves the effect source looping, and clearing it keeps the new
                // clip from repeating.
                audioSource.loop = false;
            }

            audioSource.clip = audio;
            audioSource.Play();
        }
    }

    public void PlaySoundDelayed(AudioClip audio, float delay)
    {
        if (DataController.PlayerData.IsSounds())
        {
            if (soundCoroutine != null)
            {
                StopCoroutine(soundCoroutine);
                audioSource.loop = false;
            }

            this.StartCoroutine(PlayDelayed(audio, delay));
        }
    }

    private IEnumerator PlayDelayed(AudioClip audio, float delay)
    {
        yield return new WaitForSeconds(delay);
        audioSource.clip = audio;
        audioSource.Play();
    }

    public void PlayCoinSounds(float playDuration, float delay = 0)
    {
        if (DataController.PlayerData.IsSounds())
        {
            soundCoroutine = StartCoroutine(PlayCoinSoundsCoroutine(playDuration, delay));
        }
    }

    private IEnumerator PlayCoinSoundsCoroutine(float playDuration, float delay = 0)
    {

        // Cuts any current effect. After the delay it loops coinsRepeat for one second, then stops
        // and restores loop and volume.
        audioSource.Stop();
        yield return new WaitForSeconds(delay);
        audioSource.volume = 1f;
        audioSource.clip = coinsRepeat;
        audioSource.loop = true;
        audioSource.Play();
        yield return new WaitForSeconds(1f);
        audioSource.Stop();
        yield return audioSource.isPlaying;
        audioSource.loop = false;
        audioSource.volume = 1f;
    }

    public void FadeMusic(float value, float time, float duration)
    {
        if (!DataController.PlayerData.IsSounds())
        {
            return;
        }

        if (DataController.PlayerData.IsMusic())
        {
            if (musicSource.isPlaying)
            {
                isFading = true;

                // Dips to value over time, holds for duration minus two fades, then returns to
                // full volume over time. With time 0.5 and duration 3 this gives 0.5 s down, 2 s
                // hold and 0.5 s up, after which PlayMusic runs with isFading cleared.
                musicSource.DOFade(value, time).OnComplete(() =>
                {
                    musicSource.DOFade(1, time).SetDelay(duration - 2 * time).OnComplete(() =>
                    {
                        isFading = false;
                        PlayMusic();
                    });
                });
            }
        }
    }

    public void PlayMusic()
    {
        if (DataController.PlayerData.IsMusic())
        {
            // Main music is not started while the wheel track plays or a fade runs.
            if (wheelSource.isPlaying)
            {
                return;
            }
            if (isFading)
            {
                return;
            }
            if (!musicSource.isPlaying)
            {
                // Volume starts at 0 and tweens to 1 over 0.5 s under tween id 99.
                musicSource.volume = 0f;
                musicSource.Play();
                musicSource.DOFade(1f, 0.5f).SetId(99);
            }
            else
            {
                if (musicSource.volume != 1f)
                {
                    musicSource.DOFade(1f, 0.5f).SetId(99);
                }
            }
        }
    }

    public void ToggleChristmas()
    {
        if (DataController.PlayerData.IsMusic())
        {
            PlayMusic();
        }
    }

    public void StopMusicInstant()
    {
        if (musicSource.isPlaying) musicSource.Stop();
    }

    public void SwitchToWheelMusic()
    {
        if(!DataController.PlayerData.IsMusic())
        {
            return;
        }
        StartCoroutine(Crossfade(musicSource, wheelSource, 0.25f));
    }

    public void SwitchFromWheelMusic()
    {
        if(!DataController.PlayerData.IsMusic())
        {
            return;
        }
        StartCoroutine(Crossfade(wheelSource, musicSource, 0.25f));
    }

    IEnumerator Crossfade(AudioSource from, AudioSource to, float time)
    {
        // Steps come from the current frame time. At 0.02 s per frame, 0.25 s gives 12 steps of
        // about 0.083 volume, one per frame end. If a frame is longer than time, steps is 0, the
        // loop is skipped and the final volumes apply at once.
        int steps = (int)(time / Time.deltaTime);
        float increment = 1f / steps;
        to.Play();
        from.volume = 1f;
        to.volume = 0f;
        for (int i = 0; i < steps; i++)
        {
            from.volume -= increment;
            to.volume += increment;
            yield return new WaitForEndOfFrame();
        }
        from.volume = 0f;
        to.volume = 1f;
        from.Stop();
    }
}
