/*
 * Runs the end-of-race result dialog. On enable it shows or hides the double-reward button and
 * sets the title from the player's final rank. At most once per level, it hands off to the skin
 * showcase dialog and hides itself. The ad callback is registered only while the dialog is
 * enabled. Both the plain return button and a successful ad take the same exit path: back to the
 * main window, advance a level on a first-place finish, then restart. The ad path also pays out
 * the race coins first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面
/// </summary>
public class ResultDlg : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key that stores the last level whose skin showcase was opened, so revisiting
    /// this dialog for the same level does not open it again.
    /// </summary>
    private static readonly string Key_BallRacer_GetSkinRecord = "Key_BallRacer_GetSkinRecord";

    public Text titleText;
    public GameObject doubleAwardGo;

    void OnEnable ()
    {
        doubleAwardGo.SetActive(AndroidUtil.Instance.HideAD());

        // Only a first-place finish (endRank 1) gets the unlocked-track title; every other rank
        // gets the encouragement text.
        titleText.text = Player.Instance.GetComponent<RankDetail>().endRank != 1 ? "再加把劲吧！" : "已解锁新赛道";

        int curLevel = SceneControl.Instance.CurLevel;
        // The showcase opens when the stored level differs from the current one and the skin
        // config accepts this level. Example: after level 15 passes the check, 15 is saved. When
        // ShowSkinDlg later re-shows this dialog, OnEnable runs again, finds 15 stored, and skips
        // the branch.
        if (PlayerPrefs.GetInt(Key_BallRacer_GetSkinRecord, 0) != curLevel &&
            Launch.Instance._skinConfig.JudgePassLevelNumber(curLevel))
        {
            //展示皮肤关闭
            GameMgr.Instance.SetShowStandState(true);
            PlayerPrefs.SetInt(Key_BallRacer_GetSkinRecord, curLevel);
            UIMgr.Instance.ShowDlg(UIDlgId.ShowSkinDlg);
            GetComponent<NewUIDlg>().Hide();
        }

        // Paired with the RemoveEvent in OnDisable, so the double-reward callback only reaches
        // this dialog while it is enabled.
        AdControl.Instance.eventDic.RegistEvent(EventCode.doubleAward_re, AndroidCB);
    }

    void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.doubleAward_re, AndroidCB);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 不领取奖励点击
    /// </summary>
    public void Btn_OnReturnClick()
    {
        MainWindow.Instance.isCreateAnimation = true;
        UIMgr.Instance.ChangeWindow(UIWindowID.Main);
        // A first place advances the level before ReStartGame, so the restart uses the new level.
        if (Player.Instance.GetComponent<RankDetail>().endRank == 1)
        {
            SceneControl.Instance.AddCurLevel();
        }
        SceneControl.Instance.ReStartGame();

        SoundSys.Instance.PlayBGMusic(BgMusicType.None);
        GetComponent<NewUIDlg>().Hide();
    }

    /// <summary>
    /// 双倍领取
    /// </summary>
    public void Btn_OnDoubleAwardClick()
    {
        AdControl.Instance.ShowAd(AdLocation.DoubleAward_re);
        // In test mode, AdControl's callback is also called directly with a fixed message, without
        // waiting for a real ad.
        if (AdControl.isTest)
        {
            AdControl.Instance.AndroidCallBack("3," + 1);
        }
    }

    /// <summary>
    /// 安卓GG回调
    /// </summary>
    private void AndroidCB(bool isSuccess)
    {
        // A failed or cancelled ad leaves the dialog open with nothing granted.
        if (isSuccess == false)
        {
            return;
        }
        //添加金币
        GoldMgr.Instance.AddGold(SceneControl.Instance.PlayCoin);

        //显示UI
        MainWindow.Instance.isCreateAnimation = true;
        UIMgr.Instance.ChangeWindow(UIWindowID.Main);
        if (Player.Instance.GetComponent<RankDetail>().endRank == 1)
        {
            SceneControl.Instance.AddCurLevel();
        }
        SceneControl.Instance.ReStartGame();

        SoundSys.Instance.PlayBGMusic(BgMusicType.None);
        GetComponent<NewUIDlg>().Hide();
    }
}
