/*
 * Runs the death dialog. A ring drains over totalTime seconds, after which the skip button
 * appears. The revive button requests an ad. The ad result arrives through AndroidCallBack, which
 * is registered only while the dialog is enabled. On success it stops the ring coroutine, asks the
 * player to prepare for revival, and plays a spoken 3-2-1 countdown before reviving and hiding. On
 * failure, or when skipped, it opens the defeated dialog instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 死亡界面
/// 复活
/// 1.GG播放一半可以获得复活
/// </summary>
public class ReviveDlg : MonoBehaviour
{
    [Header("复活圈圈")]
    public Image fillImage;
    [Header("复活按钮")]
    public GameObject reviveGo;
    [Header("跳过按钮")]
    public GameObject overGo;
    [Header("复活后倒计时")]
    public GameObject countDownGo;
    [Header("背景")]
    public Image bgImage;

    [Header("倒计时")]
    public float totalTime = 3;

    /// <summary>
    /// Handle to the running ring countdown, kept so a successful revive can stop it.
    /// </summary>
    private Coroutine CDCorotine;

    // Use this for initialization
    void OnEnable ()
    {
        reviveGo.SetActive(true);
        overGo.SetActive(false);
        countDownGo.SetActive(false);
        CDCorotine = StartCoroutine(CountDownTime());
        // Restores 0.8 alpha, because CountDown lowers it to 0.1 and the same dialog may be shown
        // again.
        bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, 0.8f);

        AdControl.Instance.eventDic.RegistEvent(EventCode.revive, AndroidCallBack);
    }

    void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.revive, AndroidCallBack);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 倒计时
    /// </summary>
    private IEnumerator CountDownTime()
    {
        // The fill goes from 1 down toward 0. For example, with totalTime 3 and 1.5 seconds left,
        // fillAmount is 0.5. Each wait lasts about one frame, and that frame's deltaTime is
        // subtracted.
        float _curTime = totalTime;
        while (_curTime > 0)
        {
            fillImage.fillAmount = _curTime / totalTime;
            yield return new WaitForSeconds(Time.deltaTime);
            _curTime = _curTime - Time.deltaTime;
        }
        // After time runs out the ring is shown full again and the skip button becomes available.
        fillImage.fillAmount = 1;
        overGo.SetActive(true);
    }

    /// <summary>
    /// 复活按钮点击
    /// </summary>
    public void Btn_OnReviveClick()
    {
        // The ad is only requested when AndroidUtil.HideAD returns true. In test mode the success
        // message is sent regardless.
        if (AndroidUtil.Instance.HideAD())
        {
            AdControl.Instance.ShowAd(AdLocation.Revive);
        }
        if (AdControl.isTest)
        {
            AdControl.Instance.AndroidCallBack("1," + 1);//播放成功
        }
    }

    /// <summary>
    /// 跳过放弃按钮
    /// </summary>
    public void Btn_OnSkipOverClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.DefeatedDlg);
        GetComponent<NewUIDlg>().Hide();
    }

    /// <summary>
    /// 安卓回调
    /// </summary>
    private void AndroidCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            // The ring is stopped first, so the skip button cannot appear during the revive
            // countdown.
            StopCoroutine(CDCorotine);
            //玩家复活请求
            Player.Instance.PrepareRevive();
            StartCoroutine(CountDown());
        }
        else
        {
            UIMgr.Instance.ShowDlg(UIDlgId.DefeatedDlg);
            GetComponent<NewUIDlg>().Hide();
        }
    }

    /// <summary>
    /// 复活倒计时
    /// </summary>
    private IEnumerator CountDown()
    {
        reviveGo.SetActive(false);
        overGo.SetActive(false);
        countDownGo.SetActive(true);

        //背景变为0.1
        bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, 0.1f);

        // Each count plays one second apart. With the extra half second, Revive runs about 3.5
        // seconds after ad success.
        SoundSys.Instance.PlaySoundByType(SoundType.Ready_3);
        yield return new WaitForSeconds(1);
        SoundSys.Instance.PlaySoundByType(SoundType.Ready_2);
        yield return new WaitForSeconds(1);
        SoundSys.Instance.PlaySoundByType(SoundType.Ready_1);
        yield return new WaitForSeconds(1);

        yield return new WaitForSeconds(0.5f);
        Player.Instance.Revive();
        GetComponent<NewUIDlg>().Hide();
    }
}
