/*
 * Plays the game's audio through AudioSource components. One-shot effects, chosen by SoundType, go
 * through a pool of this object's AudioSources that grows when every source is busy. Background
 * music, drifting and the speed buff each use a dedicated source. refresh reads SoundManager's
 * settings when the object is enabled: the effects flag gates one-shots and switches the drift and
 * speed sources on or off, and the music flag does the same for the background source. Each named
 * clip carries its own volume, which replaces the volume argument.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a clip with a volume from 0 to 1 that is set in the Inspector.
/// </summary>
[System.Serializable]
public class AudioClipStruct
{
    public AudioClip clip;
    [Range(0, 1f)] public float volume;
}

public class SoundSys : MonoBehaviour
{
    //单例模式
    public static SoundSys Instance;

    private static AudioListener mListener;

    [Header("前漂移")] public AudioClipStruct driftingForwardClip;
    [Header("右漂移")] public AudioClipStruct driftingRightClip;
    [Header("加速buff")] public AudioClipStruct eatBuffClip;

    [Header("吃金币")] public AudioClipStruct eatGoldClip;

    [Header("开始时球掉落")] public AudioClipStruct boardDownClip;
    [Header("准备_3")] public AudioClipStruct ready_3_Clip;
    [Header("准备_2")] public AudioClipStruct ready_2_Clip;
    [Header("准备_1")] public AudioClipStruct ready_1_Clip;
    [Header("出发")] public AudioClipStruct goClip;
    [Header("升级音效")] public AudioClipStruct levelUp;

    [Header("主界面吃金币")] public AudioClipStruct windowEatGoldClip;

    [Header("通关皮肤音效")] public AudioClipStruct passLevelSkinClip;

    [Header("背景音乐")] public AudioClipStruct nonebgm;
    public AudioClipStruct passbgm;
    public AudioClipStruct playbgm;

    [Header("背景音乐AudioSource")] public AudioSource _bgAudioSource;
    [Header("刹车AudioSource")] public AudioSource _driftAudioSource;
    [Header("加速AudioSource")] public AudioSource _addSpeedAudioSource;

    private Dictionary<SoundType, AudioSource> dic;

    /// <summary>
    /// A cached copy of the effects setting that only refresh updates. A SoundManager toggle takes
    /// effect here only after refresh is called.
    /// </summary>
    private bool isOppenState = true;

    private List<AudioSource> listAudioSource;

    private void Awake()
    {
        Instance = this;
        // Filling the pool in Awake means it is ready before OnEnable and any PlaySound call.
        InitData();
    }

    private void OnEnable()
    {
        refresh();
    }

    /// <summary>
    /// 状态刷新
    /// </summary>
    public void refresh()
    {
        isOppenState = SoundManager.Instance.GetCurVoiceState();

        // Music is muted by deactivating the background source's GameObject, not by a flag.
        _bgAudioSource.gameObject.SetActive(SoundManager.Instance.GetCurBgMusicState())
            ;

        // Clears the loop clips, so a reactivated source has no earlier drift or speed clip left
        // on it.
        _driftAudioSource.clip = null;
        _addSpeedAudioSource.clip = null;

        _driftAudioSource.gameObject.SetActive(isOppenState);
        _addSpeedAudioSource.gameObject.SetActive(isOppenState);
    }

    #region 普通音效

    /// <summary>
    /// Each listed type overwrites the volume argument with its clip's volume. Any other type
    /// leaves clip null and keeps the caller's volume.
    /// </summary>
    public void PlaySoundByType(SoundType type, float volume = 1.0f, float pitch = 1.0f)
    {
        if (!isOppenState)
        {
            return;
        }

        AudioClip clip = null;

        switch (type)
        {
            case SoundType.EatGold:
                clip = eatGoldClip.clip;
                volume = eatGoldClip.volume;
                break;
            case SoundType.Down:
                clip = boardDownClip.clip;
                volume = boardDownClip.volume;
                break;
            case SoundType.Ready_3:
                clip = ready_3_Clip.clip;
                volume = ready_3_Clip.volume;
                break;
            case SoundType.Ready_2:
                clip = ready_2_Clip.clip;
                volume = ready_2_Clip.volume;
                break;
            case SoundType.Ready_1:
                clip = ready_1_Clip.clip;
                volume = ready_1_Clip.volume;
                break;
            case SoundType.StartGame:
                clip = goClip.clip;
                volume = goClip.volume;
                break;
            case SoundType.LevelUp:
                clip = levelUp.clip;
                volume = levelUp.volume;
                break;
            case SoundType.PassLevel:
                // The level-pass music plays as a one-shot through the pool, not on the background
                // source.
                clip = passbgm.clip;
                volume = passbgm.volume;
                break;
            case SoundType.WindowEatGold:
                clip = windowEatGoldClip.clip;
                volume = windowEatGoldClip.volume;
                break;
            case SoundType.PassLevelSkin:
                clip = passLevelSkinClip.clip;
                volume = passLevelSkinClip.volume;
                break;
        }

        PlaySound(clip, volume, pitch);
    }

    private void InitData()
    {
        if (listAudioSource == null)
        {
            listAudioSource = new List<AudioSource>();
        }

        // Every AudioSource on this GameObject at Awake joins the pool. Sources that PlaySound
        // adds later are appended to it.
        AudioSource[] audioSources = gameObject.GetComponents<AudioSource>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            listAudioSource.Add(audioSources[i]);
        }
    }

    public void PlaySound(AudioClip clip, float volume = 1.0f, float pitch = 1.0f)
    {
        if (!isOppenState)
        {
            return;
        }

        // The first source that is not playing is used. If every source is busy, a new one is
        // added. Example: with three sources all playing, a fourth is created and kept, and the
        // pool never shrinks.
        bool isFree = false;

        for (int i = 0; i < listAudioSource.Count; i++)
        {
            if (!listAudioSource[i].isPlaying)
            {
                isFree = true;
                listAudioSource[i].PlayOneShot(clip);
                // Pitch and volume are assigned after PlayOneShot has been called.
                listAudioSource[i].pitch = pitch;
                listAudioSource[i].volume = volume;
                break;
            }
        }

        if (!isFree)
        {
            AudioSource audiosource = gameObject.AddComponent<AudioSource>();
            listAudioSource.Add(audiosource);
            audiosource.PlayOneShot(clip);
            audiosource.pitch = pitch;
            audiosource.volume = volume;
        }
    }

    /// <summary>
    /// Stops only the sources in the pool.
    /// </summary>
    public void StopAllSound()
    {
        if (listAudioSource == null)
        {
            return;
        }

        for (int i = 0; i < listAudioSource.Count; i++)
        {
            if (listAudioSource[i].isPlaying)
            {
                listAudioSource[i].Stop();
            }
        }
    }

    #endregion

    #region 开局后的背景音乐

    /// <summary>
    /// Ignores the effects flag; music is muted only by refresh deactivating the source. Types
    /// other than None and PlayGame leave clip null and keep the caller's volume.
    /// </summary>
    public void PlayBGMusic(BgMusicType type, float volume = 1.0f, float pitch = 1.0f)
    {
        AudioClip clip = null;

        switch (type)
        {
            case BgMusicType.None:
                clip = nonebgm.clip;
                volume = nonebgm.volume;
                break;
            case BgMusicType.PlayGame:
                clip = playbgm.clip;
                volume = playbgm.volume;
                break;
        }

        _bgAudioSource.clip = clip;
        _bgAudioSource.volume = volume;
        _bgAudioSource.pitch = pitch;
        _bgAudioSource.Play();
    }

    #endregion

    #region 漂移，加速音效

    /// <summary>
    /// Not gated by the effects flag; it relies on refresh deactivating the two sources. EatBuff_AS
    /// uses the speed source, and every other type, including unmatched ones with a null clip,
    /// replaces whatever the drift source is playing.
    /// </summary>
    public void PlaySpecialSound(SpecialSoundType type, float volume = 1.0f, float pitch = 1.0f)
    {
        //如果type==EatBuff_AS,加速我们用特定的
        AudioClip clip = null;

        switch (type)
        {
            case SpecialSoundType.Drifting_Forward:
                clip = driftingForwardClip.clip;
                volume = driftingForwardClip.volume;
                break;
            case SpecialSoundType.Drifting_Right:
                clip = driftingRightClip.clip;
                volume = driftingRightClip.volume;
                break;
            case SpecialSoundType.EatBuff_AS:
                clip = eatBuffClip.clip;
                volume = eatBuffClip.volume;
                break;
            default:
                break;
        }

        if (type == SpecialSoundType.EatBuff_AS)
        {
            _addSpeedAudioSource.clip = clip;
            _addSpeedAudioSource.volume = volume;
            _addSpeedAudioSource.pitch = pitch;
            _addSpeedAudioSource.Play();
        }
        else
        {
            _driftAudioSource.clip = clip;
            _driftAudioSource.volume = volume;
            _driftAudioSource.pitch = pitch;
            _driftAudioSource.Play();
        }
    }

    #endregion

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
        }
    }
}
