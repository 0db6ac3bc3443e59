/*
 * Holds the race session state: playing and waiting flags, the coins earned this run, and the
 * saved level and the speed and acceleration upgrade percentages. Saved values are read from
 * PlayerPrefs lazily, and a cached 0 means not yet loaded. StartGame and ReStartGame reset the run
 * coins and raise OnStartGame or OnResert for subscribers.
 */
using System;
using UnityEngine;

//场景的管理
public class SceneControl
{
    private static SceneControl _instance;
    private readonly static string Key_BallRacer_CurLevel = "Key_BallRacer_CurLevel";
    private readonly static string Key_BallRacer_CurSpeedPercent = "Key_BallRacer_CurSpeedPercent";
    private readonly static string Key_BallRacer_CurAcceleratedPercent = "Key_BallRacer_CurAcceleratedPercent";

    public bool isPlaying;
    public bool isWaiting;

    private int _playCoin;
    private int _curLevel;
    private int _curSpeedPercent;
    private int _curAcceleratedPercent;

    public Action OnStartGame;
    public Action OnResert;

    public static SceneControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneControl();
            }
            return _instance;
        }
    }

    public int PlayCoin { get { return _playCoin; } }

    public int CurLevel
    {
        get
        {
            // The level defaults to 1 when nothing is saved; because 0 triggers a reload, a level
            // of 0 is never kept in the cache.
            if (_curLevel == 0)
            {
                _curLevel = PlayerPrefs.GetInt(Key_BallRacer_CurLevel, 1);
            }
            return _curLevel;
        }
    }
    public int CurSpeedPercent
    {
        get
        {
            if (_curSpeedPercent == 0)
            {
                _curSpeedPercent = PlayerPrefs.GetInt(Key_BallRacer_CurSpeedPercent, 100);
            }
            return _curSpeedPercent;
        }
    }

    public int CurAcceleratedPercent
    {
        get
        {
            if (_curAcceleratedPercent == 0)
            {
                _curAcceleratedPercent = PlayerPrefs.GetInt(Key_BallRacer_CurAcceleratedPercent, 100);
            }
            return _curAcceleratedPercent;
        }
    }

    /// <summary>
    /// In test mode the given index becomes the level without being saved; otherwise the index is
    /// ignored and the saved level is reloaded.
    /// </summary>
    public void LoadingData(int index, bool isOpenTest = false)
    {
        if (isOpenTest)
        {
            _curLevel = index;
        }
        else
        {
            _curLevel = PlayerPrefs.GetInt(Key_BallRacer_CurLevel, 1);
        }
    }

    public void AddCurLevel()
    {
        _curLevel++;
        PlayerPrefs.SetInt(Key_BallRacer_CurLevel, _curLevel);
    }

    public void AddSpeedPercent()
    {
        // Goes through the getter so the stored value is loaded first.
        _curSpeedPercent = CurSpeedPercent + 5;
        PlayerPrefs.SetInt(Key_BallRacer_CurSpeedPercent, _curSpeedPercent);
    }

    public bool MaxLevelOfSpeed()
    {
        // Each upgrade adds 5 to a base of 100, so with limitLevel 4 the cap is 120, reached after
        // four AddSpeedPercent calls.
        return CurSpeedPercent >= 100 + Player.Instance.limitLevel * 5;
    }

    public void AddAcceleratedPercent()
    {
        // Same as speed: the stored value is loaded first.
        _curAcceleratedPercent = CurAcceleratedPercent + 5;
        PlayerPrefs.SetInt(Key_BallRacer_CurAcceleratedPercent, _curAcceleratedPercent);
    }

    public bool MaxLevelOfAccelerated()
    {
        return CurAcceleratedPercent >= 100 + Player.Instance.limitLevel_ac * 5;
    }

    /// <summary>
    /// Coins go both to this run's tally, which is cleared at each start or restart, and to the
    /// saved total in GoldMgr.
    /// </summary>
    public void AddCoin(int num)
    {
        _playCoin += num;
        GoldMgr.Instance.AddGold(num);
    }

    /// <summary>
    /// The run state is reset before OnStartGame fires, so handlers see PlayCoin at 0 and isPlaying
    /// already true; the music starts after them.
    /// </summary>
    public void StartGame()
    {
        _playCoin = 0;
        isPlaying = true;
        isWaiting = false;
        if (OnStartGame != null)
        {
            OnStartGame();
        }

        SoundSys.Instance.PlayBGMusic(BgMusicType.PlayGame, 1.0f, 1.0f);
    }

    public void ReStartGame()
    {
        isPlaying = false;
        _playCoin = 0;
        if (OnResert != null)
        {
            OnResert();
        }
    }
}
