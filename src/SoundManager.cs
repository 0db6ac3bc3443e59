/*
 * A plain C# lazy singleton that holds three on/off settings: background music, sound effects and
 * vibration. They live in static fields and are saved to PlayerPrefs as the ints 1 and 0. InitData
 * loads them and treats a missing key as on. Each Set method flips its flag and writes it back at
 * once. The GetCur methods and the Get status properties return the same flags.
 */
using UnityEngine;

public class SoundManager
{
    #region 单例模式

    private static SoundManager _instance;

    /// <summary>
    /// Created on the first access. No locking is done.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SoundManager();
            }

            return _instance;
        }
    }

    #endregion

    #region 获取状态

    /// <summary>
    /// Static, so every SoundManager shares the settings. They keep these defaults until InitData
    /// runs.
    /// </summary>
    private static bool isBgMusicOpen = true;

    public bool GetBgMusicStatus
    {
        get { return isBgMusicOpen; }
    }

    private static bool isSoundEffectOpen = true;

    public bool GetSoundEffectStatus
    {
        get { return isSoundEffectOpen; }
    }

    /// <summary>
    /// Starts false, but InitData sets it to true when the key is missing.
    /// </summary>
    private static bool isVibrateOpen;

    public bool GetVibrateStatus
    {
        get { return isVibrateOpen; }
    }

    #endregion

    #region key

    private readonly string Key_BGMusicStatus = "Key_BGMusicStatus";
    private readonly string Key_SoundEffectStatus = "Key_SoundEffectStatus";
    private readonly string Key_VibrateStatus = "Key_VibrateStatus";

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // The default of 1 means a fresh install starts with all three settings on, vibration
        // included.
        int bgMusic = PlayerPrefs.GetInt(Key_BGMusicStatus, 1);
        int soundEffect = PlayerPrefs.GetInt(Key_SoundEffectStatus, 1);

        int vibrate = PlayerPrefs.GetInt(Key_VibrateStatus, 1);

        // Only a stored 0 turns a setting off. Any other value counts as on.
        if (bgMusic == 0)
        {
            isBgMusicOpen = false;
        }
        else
        {
            isBgMusicOpen = true;
        }

        if (soundEffect == 0)
        {
            isSoundEffectOpen = false;
        }
        else
        {
            isSoundEffectOpen = true;
        }

        if (vibrate == 0)
        {
            isVibrateOpen = false;
        }
        else
        {
            isVibrateOpen = true;
        }
    }

    /// <summary>
    /// 设置音效状态
    /// </summary>
    public void SetSoundEffectStatus()
    {
        // Toggles rather than sets, so two calls restore the first state. PlayerPrefs.Save is not
        // called here.
        isSoundEffectOpen = !isSoundEffectOpen;

        int value = 1;

        if (isSoundEffectOpen)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }

        PlayerPrefs.SetInt(Key_SoundEffectStatus, value);
    }

    /// <summary>
    /// 得到音效状态
    /// </summary>
    /// <returns></returns>
    public bool GetCurVoiceState()
    {
        // Returns the same flag as GetSoundEffectStatus.
        if (isSoundEffectOpen)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置背景音乐状态
    /// </summary>
    public void SetBgMusicStatus()
    {
        // Toggles the music flag and stores it as 1 or 0, the same way as the sound effect
        // setting.
        isBgMusicOpen = !isBgMusicOpen;

        int value = 1;

        if (isBgMusicOpen)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }

        PlayerPrefs.SetInt(Key_BGMusicStatus, value);
    }

    /// <summary>
    /// 得到背景音乐状态
    /// </summary>
    /// <returns></returns>
    public bool GetCurBgMusicState()
    {
        if (isBgMusicOpen)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置震动状态
    /// </summary>
    public void SetVibrateStatus()
    {
        // Toggles vibration and stores it as 1 or 0.
        isVibrateOpen = !isVibrateOpen;

        int value = 1;

        if (isVibrateOpen)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }

        PlayerPrefs.SetInt(Key_VibrateStatus, value);
    }

    /// <summary>
    /// 得到震动状态
    /// </summary>
    /// <returns></returns>
    public bool GetCurVibrateState()
    {
        if (isVibrateOpen)
        {
            return true;
        }

        return false;
    }

    #endregion
}
