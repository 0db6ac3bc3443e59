/*
 * Runs the daily sign-in panel. Refresh updates every day item and raises both masks once today's
 * reward is claimed. The normal button grants today's gold. The double button grants it twice, but
 * only after a successful signDoubleGold ad, whose callback is registered while the panel is
 * enabled. Both routes go through GetAward, which marks the day as signed, refreshes, plays the
 * main window animation and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到面板
/// </summary>
public class SignInDlg : MonoBehaviour {

    //一次签到的时候要屏蔽掉
    [Header("签到蒙版")]
    public GameObject mask_1;

    [Header("双倍领取蒙版")]
    public GameObject mask_2;

    [Header("双倍领取")]
    public GameObject doubleGetGo;

    [Header("签到itemList")]
    public List<SignInItem> itemList;

    void OnEnable ()
    {
        doubleGetGo.SetActive(AndroidUtil.Instance.HideAD());
        Refresh();

        AdControl.Instance.eventDic.RegistEvent(EventCode.signDoubleGold, AndroidCB);
    }

    void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.signDoubleGold, AndroidCB);
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 刷新
    /// </summary>
    private void Refresh()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Refresh();
        }

        // GetState is true once today has been claimed; the masks then block both claim buttons.
        bool isDisable = SignInMgr.Instance.GetState;
        mask_1.SetActive(isDisable);
        mask_2.SetActive(isDisable);

    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    private void GetAward(int multiple)
    {
        // Takes the gold of the item whose days equals the current day. Zero is granted if no item
        // matches, and the last match wins if several do. Example: day 3 worth 100 with multiple 2
        // adds 200.
        int curDay = SignInMgr.Instance.CurDay;
        int goldNum = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].days == curDay)
            {
                goldNum = itemList[i].goldNum;
            }
        }

        GoldMgr.Instance.AddGold(goldNum * multiple);
        // Gold is added before the day is recorded as signed. The following Refresh then shows the
        // claimed state.
        SignInMgr.Instance.SignInAward();
        Refresh();
        MainWindow.Instance.SignInAnimation();
        GetComponent<NewUIDlg>().Hide();
    }

    /// <summary>
    /// 签到
    /// </summary>
    public void Btn_OnSignInClick()
    {
        // Already signed today: ignore the click.
        if (SignInMgr.Instance.GetState)
        {
            return;
        }
        GetAward(1);
    }

    /// <summary>
    /// 双倍领取
    /// </summary>
    public void Btn_OnDooubleAwardClick()
    {
        // The claimed check runs before the ad, so no ad plays for a day that is already claimed.
        if (SignInMgr.Instance.GetState)
        {
            return;
        }
        AdControl.Instance.ShowAd(AdLocation.SignDoubleGold);
        if (AdControl.isTest)
        {
            AdControl.Instance.AndroidCallBack("6," + 1);
        }
    }

    private void AndroidCB(bool isSuccess)
    {
        if (isSuccess == false)
        {
            return;
        }
        GetAward(2);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Btn_OnExitClick()
    {
        GetComponent<NewUIDlg>().Hide();
    }
}
