/*
 * Runs the main menu. It shows gold, the sound toggle and the upgrade buttons, keeps the name
 * input above the player, and counts down a five-minute free-gold timer saved as a time string in
 * PlayerPrefs. Awake publishes the Instance that LevelUpMessage calls back into. Enabling
 * registers the free-gold ad callback, refreshes the UI, restores the saved name and starts the
 * player's idle coroutine; disabling removes the callback and stops the coroutine. A successful
 * free-gold ad adds gold, plays the coin animation and restarts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MainWindow : MonoBehaviour
{

    public static MainWindow Instance;
    [Header("声音设置")]
    public Image voiceImage;
    [Header("图片_关")]
    public Sprite closeSprite;
    [Header("图片_开")]
    public Sprite openSprite;
    [Header("金币")]
    public Text goldText;
    [Header("名字文本")]
    public Text nameText;
    [Header("输入框")]
    public Transform inPutTransform;
    [Header("输入文本")]
    public InputField inPutText;
    [Header("免费金币按钮")]
    public GameObject giftGo;
    [Header("金币父物体")]
    public Transform coinPos;
    [Header("贝塞尔金币")]
    public GameObject[] coinArray;
    /// <summary>
    /// Refresh calls Refresh on each of these upgrade buttons.
    /// </summary>
    public List<LevelUpMessage> levelUpList;

    [Header("红点")]
    public GameObject redPointGo;
    [Header("显示")]
    public Text showText;

    [HideInInspector]
    public LevelUpType callBackType;

    private static readonly string Key_BallRacer_PlayerName = "Key_BallRacer_PlayerName";

    private static readonly string Key_BallRacer_CountDownTime = "Key_BallRacer_CountDownTime";

    private int countDownT;

    /// <summary>
    /// CountDownTime updates this every frame. It gates the free-gift button.
    /// </summary>
    private bool isFreeGold;
    private Coroutine slowAction;
    [HideInInspector]
    public bool isCreateAnimation;

    void OnEnable()
    {
        // The free-gift button is shown only when HideAD() is true.
        giftGo.SetActive(AndroidUtil.Instance.HideAD());
        AdControl.Instance.eventDic.RegistEvent(EventCode.freeGold, AndroidCB);

        Refresh();

        if (SoundSys.Instance != null) SoundSys.Instance.StopAllSound();
        //设置玩家名字
        inPutText.text = PlayerPrefs.GetString(MainWindow.Key_BallRacer_PlayerName, string.Empty);
        if (SoundSys.Instance != null) SoundSys.Instance.PlayBGMusic(BgMusicType.None, 1f, 1f);
        // If the saved name is empty, the player's RankDetail gets a default name instead.
        Player.Instance.GetComponent<RankDetail>().name = PlayerPrefs.GetString(Key_BallRacer_PlayerName, string.Empty) == string.Empty ? "你" : PlayerPrefs.GetString(Key_BallRacer_PlayerName, string.Empty);
        // Plays a coin burst that was requested while the window was hidden.
        CreateJeweAnimation();
        // OnDisable stops this same coroutine through its handle.
        slowAction = StartCoroutine(Player.Instance.PlayerSlowAction());
    }
    void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.freeGold, AndroidCB);
        StopCoroutine(slowAction);
        Player.Instance.PlayEilerAnglesSet();
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (Launch.isFirstEnterGame)
        {
            // On the first entry the countdown starts from now, so free gold first becomes
            // available five minutes later.
            SaveCountTime();
        }
        if (!SignInMgr.Instance.GetState)
        {
            UIMgr.Instance.ShowDlg(UIDlgId.SignInDlg);
        }
    }

    void Update()
    {
        ShowPlayerSprite();
        CountDownTime();
        // The Y key also opens the sign-in dialog.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            UIMgr.Instance.ShowDlg(UIDlgId.SignInDlg);
        }
    }

    private void ShowPlayerSprite()
    {
        Vector3 pos = Player.Instance.transform.position;
        // Each frame the name input is kept 200 pixels above the player's screen position.
        inPutTransform.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(pos) + Vector3.up * 200;
    }

    private void CreateJeweAnimation()
    {
        if (!isCreateAnimation)
        {
            return;
        }
        // Every prefab in coinArray is cloned under coinPos and left active.
        for (int i = 0; i < coinArray.Length; i++)
        {
            GameObject _go1 = Instantiate(coinArray[i], coinPos);
            _go1.transform.localScale = Vector3.one;
            _go1.SetActive(true);
        }
        SoundSys.Instance.PlaySoundByType(SoundType.WindowEatGold, 1f, 1f);
        isCreateAnimation = false;
    }

    public void Refresh()
    {
        goldText.text = GoldMgr.Instance.GetCoin.ToString();
        // The sound icon follows the effect-sound state only.
        voiceImage.sprite = SoundManager.Instance.GetSoundEffectStatus ? openSprite : closeSprite;

        for (int i = 0; i < levelUpList.Count; i++)
        {
            levelUpList[i].Refresh();
        }
    }


    // 开始游戏
    public void Btn_OnStartGameClick()
    {
        CameraControl.Instance.SetCameraState(CameraStatus.SetOut);
        UIMgr.Instance.ChangeWindow(UIWindowID.Playing);
    }

    // 音效设置
    public void Btn_OnVoiceSetClick()
    {
        // The effect and music settings flip together. SoundSys and the icon are refreshed
        // afterwards.
        SoundManager.Instance.SetSoundEffectStatus();
        SoundManager.Instance.SetBgMusicStatus();
        SoundSys.Instance.refresh();
        Refresh();
    }

    // 皮肤设置
    public void Btn_OnSkinDlgClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.SkinDlg);
    }

    //免费金币
    public void Btn_OnFreeGiftClick()
    {
        // Clicks do nothing until the countdown has finished.
        if (!isFreeGold)
        {
            return;
        }
        AdControl.Instance.ShowAd(AdLocation.FreeGold, null);
        if (AdControl.isTest)
        {
            AdControl.Instance.AndroidCallBack("5,1");
        }
    }

    private void AndroidCB(bool isSuccess)
    {
        if (!isSuccess) return;
        //设置免费金币
        GoldMgr.Instance.AddGold(SceneControl.Instance.CurLevel * 30);
        isCreateAnimation = true;
        CreateJeweAnimation();
        // Saving the current time restarts the five-minute wait.
        SaveCountTime();
        Refresh();
    }

    public void OnEndEditClick()
    {
        Debug.LogError("编辑结束............");
        // The stored name is taken from nameText. The RankDetail name is then set from the stored
        // value, with the same empty-name default as OnEnable.
        PlayerPrefs.SetString(Key_BallRacer_PlayerName, nameText.text);
        Player.Instance.GetComponent<RankDetail>().name = PlayerPrefs.GetString(Key_BallRacer_PlayerName, string.Empty) == string.Empty ? "你" : PlayerPrefs.GetString(Key_BallRacer_PlayerName, string.Empty);
    }

    void CountDownTime()
    {
        // If the key is missing it defaults to now. Elapsed time is then about zero and the label
        // reads 05:00.
        TimeSpan timeS = DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString(Key_BallRacer_CountDownTime, DateTime.Now.ToString()));
        if (timeS.TotalSeconds < 300)
        {
            // Example: 125.4 seconds elapsed gives (int)174.6 = 174, shown as 02:54.
            countDownT = (int)(300 - timeS.TotalSeconds);
            showText.text = string.Format("{0:D2}:{1:D2}", countDownT / 60, countDownT % 60);
            redPointGo.SetActive(false);
            isFreeGold = false;
        }
        else
        {
            // After 300 seconds the label shows the free-claim text, the red dot appears and the
            // button works.
            showText.text = "免费领取";
            redPointGo.SetActive(true);
            isFreeGold = true;
        }
    }

    void SaveCountTime()
    {
        PlayerPrefs.SetString(Key_BallRacer_CountDownTime, DateTime.Now.ToString());
    }

    public void SignInAnimation()
    {
        // Gold is redrawn first, then a coin burst is forced.
        Refresh();
        isCreateAnimation = true;
        CreateJeweAnimation();
    }
}
