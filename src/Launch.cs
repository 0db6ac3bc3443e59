/*
 * The entry point. The Start coroutine runs LoadingData, which sets up the managers and
 * deserializes the configs one step per frame, and only afterwards shows the start-game object.
 * SceneControl's LoadingData runs first because the guide setup reads the CurLevel it sets. The
 * step after that records whether this is the first launch on the device.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏入口
/// </summary>
public class Launch : MonoBehaviour
{
    public RoadConfig _roadConfig;
    public RoadTypeListConfig _roadTypeListConfig;
    public SkinConfig _skinConfig;
    public SkinImageConfig _skinImageConfig;
    public SkinMaterialConfig _skinMaterialCongfig;
    public SkinDimMaterialConfig _skinDimMaterialCongfig;
    public AINameConfig _AINameConfig;
    public GameObject _startGameGo;

    /// <summary>
    /// Passed to SceneControl.LoadingData together with levelIndex.
    /// </summary>
    [Header("测试路段")] public bool isOpen = false;

    public static Launch Instance;
    public int levelIndex = 1; //默认第一关

    private static readonly string Key_BallRacer_FirstPlayGame = "Key_BallRacer_FirstPlayGame";
    /// <summary>
    /// Static, so other code can read it without the instance. It is true only on the launch before
    /// the key has ever been written.
    /// </summary>
    public static bool isFirstEnterGame = true;


    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        yield return StartCoroutine(LoadingData());

        _startGameGo.SetActive(true);
    }

    IEnumerator LoadingData()
    {
        // Each yield return null moves the next step to a later frame.
        yield return null;

        SceneControl.Instance.LoadingData(levelIndex, isOpen);

        yield return null;

        GuideMgr.Instance.LoadingGameState(SceneControl.Instance.CurLevel);

        yield return null;
        SignInMgr.Instance.InitData();

        yield return null;

        // The key is read before it is written, so the flag describes the state before this
        // launch. On the second launch it reads 1, which gives false.
        isFirstEnterGame = PlayerPrefs.GetInt(Key_BallRacer_FirstPlayGame, 0) == 0;

        if (PlayerPrefs.GetInt(Key_BallRacer_FirstPlayGame, 0) == 0)
        {
            PlayerPrefs.SetInt(Key_BallRacer_FirstPlayGame, 1);
        }

        yield return null;

        _roadTypeListConfig.Deserialize();
        yield return null;
        _skinImageConfig.Deserialize();
        yield return null;
        _skinMaterialCongfig.Deserialize();
        yield return null;
        _skinDimMaterialCongfig.Deserialize();

        yield return null;

        SkinMgr.Instance.LoadSkinStatus();

        yield return null;

        // Until this runs, SoundManager reports its static defaults: music and effects on,
        // vibration off.
        SoundManager.Instance.InitData();
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
