/*
 * Shows the player's coin total on the skin screen. It refreshes on enable and, while enabled, on
 * every SkinMgr purchase event. The exit button hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinDlg : MonoBehaviour {

    [Header("广告金币")]
    public Text awardGoldText;
    [Header("金币数量")]
    public Text goldNumberText;

    void OnEnable ()
    {
        GoldRefresh();

        // Subscribed only while enabled and removed in OnDisable, so purchases made elsewhere do
        // not update a hidden dialog.
        SkinMgr.Instance.OnBuySkin += GoldRefresh;
    }

    void OnDisable()
    {
        SkinMgr.Instance.OnBuySkin -= GoldRefresh;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void GoldRefresh()
    {
        goldNumberText.text = GoldMgr.Instance.GetCoin.ToString();
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Btn_OnExitSkinClick()
    {
        GetComponent<NewUIDlg>().Hide();
    }

    /// <summary>
    /// 观看广告获得金币
    /// </summary>
    public void Btn_OnFreeGoldClick()
    {
        // Only writes a log entry; no ad is shown and no gold is granted.
        Debug.LogError("广告金币..........");
    }
}
