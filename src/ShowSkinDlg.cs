/*
 * Runs the skin showcase dialog opened from the result screen. ActionSystem events drive its
 * visuals: one lights the glow and the other shows the obtained image. Showing the obtained image
 * also scans skins 16 to 31 for one that is unlocked by gold and not yet owned. If one is found, a
 * watch-video button is offered for it. A successful freeSkin ad grants that skin and shows a
 * purchase tip. Every exit path re-shows ResultDlg, raises OnShowEnd and hides this dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤展示页
/// </summary>
public class ShowSkinDlg : MonoBehaviour {

    public GameObject lightGo;
    public GameObject getGo;
    public GameObject vedioGo;

    /// <summary>
    /// Set once the video skin has been granted, so a later OnGetShow does not offer the video
    /// button again.
    /// </summary>
    private bool isGet;
    /// <summary>
    /// One-based skin index chosen by ShowGetImage and granted by AndroidCB.
    /// </summary>
    private int index = 1;

    void OnEnable ()
    {
        // Reset on every enable, because the same dialog instance is reused for each showcase.
        isGet = false;
        lightGo.SetActive(false);
        getGo.SetActive(false);
        vedioGo.SetActive(false);

        ActionSystem.Instance.OnGetShow += ShowGetImage;
        ActionSystem.Instance.OnLightingUp += ShowLightImage;

        AdControl.Instance.eventDic.RegistEvent(EventCode.freeSkin, AndroidCB);
    }
    void OnDisable()
    {
        ActionSystem.Instance.OnGetShow -= ShowGetImage;
        ActionSystem.Instance.OnLightingUp -= ShowLightImage;

        AdControl.Instance.eventDic.RemoveEvent(EventCode.freeSkin, AndroidCB);
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 显示光的图片
    /// </summary>
    private void ShowLightImage()
    {
        lightGo.SetActive(true);
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    private void ShowGetImage()
    {
        getGo.SetActive(true);

        bool isShow = false;
        if (!isGet && AndroidUtil.Instance.HideAD())
        {
            // Stops at the first gold-unlocked skin the player does not own. Example: if 18
            // qualifies, index is 18 and isShow is false, so the video button appears. If none
            // qualifies, index ends at 31 and isShow is true, so the button stays hidden.
            for (int i = 16; i < 32; i++)
            {
                if (Launch.Instance._skinConfig.GetSkinItemInfo(i).getType == GetSkinType.Gold && !SkinMgr.Instance.IsOwnSkin(i))//金币解锁且未拥有的
                {
                    isShow = false;
                    index = i;
                    break;
                }
                index = i;
                isShow = true;
            }

            vedioGo.SetActive(!isShow);
        }
    }

    /// <summary>
    /// 领取
    /// </summary>
    public void Btn_OnGetClick()
    {
        ReturnResultDlg();
    }

    /// <summary>
    /// 点击退出
    /// </summary>
    public void Btn_OnExitClick()
    {
        ReturnResultDlg();
    }

    /// <summary>
    /// 视频领取皮肤
    /// </summary>
    public void Btn_OnVedioSkinClick()
    {
        AdControl.Instance.ShowAd(AdLocation.FreeSkin);
        if (AdControl.isTest)
        {
            AdControl.Instance.AndroidCallBack("4," + 1);
        }
    }

    private void AndroidCB(bool isSuccess)
    {
        if (isSuccess == false)
        {
            return;
        }

        vedioGo.SetActive(false);
        isGet = true;
        SkinMgr.Instance.AddSkin(index);
        // Skin indices are one-based and the image list is zero-based, hence index - 1.
        UIMgr.Instance.ShowTip(UITipId.BuyTip, Params.Factory.Create(Launch.Instance._skinImageConfig.listSkinImage[index - 1]));
        ReturnResultDlg();
    }

    /// <summary>
    /// 返回结算界面
    /// </summary>
    private void ReturnResultDlg()
    {
        // ResultDlg is shown again before this dialog hides. ResultDlg's saved level record keeps
        // it from reopening this showcase.
        UIMgr.Instance.ShowDlg(UIDlgId.ResultDlg);
        // OnShowEnd is raised only when it has subscribers.
        if (ActionSystem.Instance.OnShowEnd != null)
        {
            ActionSystem.Instance.OnShowEnd();
        }
        GetComponent<NewUIDlg>().Hide();
    }
}
