/*
 * Plays background music and sound effects. On first init it loads clips from Resources and reads
 * the saved on/off settings; later calls to InitSoundManager do nothing. Each effect clip is
 * stored by its EffectSound name. PlayEffect can play a clip at once or later through a queue.
 * SetSound persists a toggle and reapplies the music state. The object survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using RenneVio.Patterns;

public class SoundManager : Singleton<SoundManager>
{
    [SerializeField]
    public AudioSource bgmSource;

    [SerializeField]
    AudioSource effSource;

    Dictionary<EffectSound, AudioClip> effectDic;

    Queue<EffectSound> delayEffQueue;

    bool isInit;

	/// <summary>
	/// Flags mirror the user cache and change only through InitSoundManager or SetSound.
	/// </summary>
	public bool isSFXOn  { get; private set; }
	public bool isBGMOn { get; private set; }

	/// <summary>
	/// The queue and dictionary must exist before InitSources, which fills the dictionary. Settings
	/// are read before ApplySetting, which starts music only if it is enabled.
	/// </summary>
	public void InitSoundManager(bool isOnBGM = true)
    {
        if (isInit)
            return;
        isInit = true;      
        delayEffQueue = new Queue<EffectSound>();
        effectDic = new Dictionary<EffectSound, AudioClip>();
        InitSources();
        isBGMOn = GameDataManager.userInfoCache.isBgmOn;
        isSFXOn = GameDataManager.userInfoCache.isSfxOn;
        DontDestroyOnLoad(gameObject);
        ApplySetting();
    }

    void InitSources()
    {
		// Each effect below is loaded from Sounds/SFX by its enum name.
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/BGM/Main");
        AddEffectSound(EffectSound.WordSelect);
        AddEffectSound(EffectSound.ButtonClick);
        AddEffectSound(EffectSound.Gauge);
        AddEffectSound(EffectSound.Stamp);
        AddEffectSound(EffectSound.AlreadyFound);
        AddEffectSound(EffectSound.Bonus);
        AddEffectSound(EffectSound.MapPlaced);
        AddEffectSound(EffectSound.CorrectAnswer);
        AddEffectSound(EffectSound.Hint);
        AddEffectSound(EffectSound.Clear);
        AddEffectSound(EffectSound.Wheel);
        AddEffectSound(EffectSound.Coin);
        AddEffectSound(EffectSound.AirBalloon);
        AddEffectSound(EffectSound.GiftBox);
        AddEffectSound(EffectSound.Pop);
        AddEffectSound(EffectSound.StageClear);
        AddEffectSound(EffectSound.NewStage);
        AddEffectSound(EffectSound.FullGauge);

    }

    /// <summary>
    /// A clip that fails to load is left out, so PlayEffect skips that effect without error. Adding
    /// the same type twice would throw.
    /// </summary>
    void AddEffectSound(EffectSound effType)
    {
        AudioClip clip = GetSFX(effType.ToString());
        if (clip != null)
        {
            effectDic.Add(effType, clip);
        }
    }

    /// <summary>
    /// Any sound type saves the cache and reapplies settings. ApplySetting affects only music, so
    /// an SFX toggle changes only later PlayEffect calls.
    /// </summary>
    public void SetSound(SoundType soundType, bool isOn)
    {
        switch (soundType)
        {
            case SoundType.Bgm:

                isBGMOn = isOn;
				GameDataManager.userInfoCache.isBgmOn = isBGMOn;

                break;
            case SoundType.SFX:

                isSFXOn = isOn;
				GameDataManager.userInfoCache.isSfxOn = isSFXOn;
                break;
            default:
                break;
        }
		GameDataManager.Instance.SaveUserCache(true);
        ApplySetting();
    }

    public void ApplySetting()
    {
        if (isBGMOn)
        {
            PlayBGM();
        }
        else
        {
            StopBGM();

        }
    }
    /// <summary>
    /// Only starts playback when music is enabled and not already playing, so it never restarts a
    /// track that is playing.
    /// </summary>
    public void PlayBGM()
    {
        if (isBGMOn && !bgmSource.isPlaying)
        {
            bgmSource.Play();
        }
    }
    public void PauseBGM()
    {
        if (isBGMOn && bgmSource.isPlaying)
        {
            bgmSource.Pause();
        }
    }

    /// <summary>
    /// Does nothing when music is disabled, so a track paused here stays paused.
    /// </summary>
    public void ResumeBGM()
    {
        if (isBGMOn)
        {
            bgmSource.UnPause();
        }
    }
    /// <summary>
    /// Stops even when music is enabled.
    /// </summary>
    public void StopBGM()
    {
        bgmSource.Stop();
    }

    AudioClip GetSFX(string sfxName)
    {
		return Resources.Load<AudioClip>("Sounds/SFX/"+sfxName);
	}

    /// <summary>
    /// Unknown effects and disabled SFX return before anything is queued. A nonzero delay queues
    /// the effect and schedules DelayPlayEffect by name.
    /// </summary>
    public void PlayEffect(EffectSound effSound, float delay = 0f)
    {
        if (!effectDic.ContainsKey(effSound))
            return;
        if (!isSFXOn)
            return;
        if (delay == 0f)
        {
            effSource.PlayOneShot(effectDic[effSound]);
        }
        else
        {
            delayEffQueue.Enqueue(effSound);
            Invoke("DelayPlayEffect", delay);
        }
    }

    /// <summary>
    /// Each scheduled call plays whichever effect was queued first.
    /// </summary>
    void DelayPlayEffect()
    {
        effSource.PlayOneShot(effectDic[delayEffQueue.Dequeue()]);
    }

	/// <summary>
	/// Sets only the effect source volume and leaves the isSFXOn flag unchanged.
	/// </summary>
	public void SetSFXSound(bool isOn)
	{
		effSource.volume = isOn ? 1 : 0;
	}
}
