/*
 * Defeat dialog that shows the round's coin reward from SceneControl.PlayCoin and a double-award
 * button. The button appears only when AndroidUtil.HideAD() is true and the reward is nonzero.
 * While enabled it registers AndroidCB for the doubleAward_df ad event. Continue returns to the
 * main window and restarts the game. Double award shows an ad, and a successful callback adds the
 * reward as gold before taking the same return path.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefeatedDlg : MonoBehaviour
{
    [Header("奖励金币数量")]
    public Text goldText;
    public GameObject doubleAwardGo;

    private void OnEnable()
    {
        if (AndroidUtil.Instance.HideAD() && SceneControl.Instance.PlayCoin != 0)
        {
            doubleAwardGo.SetActive(true);
        }
        else
        {
            doubleAwardGo.SetActive(false);
        }

        goldText.text = SceneControl.Instance.PlayCoin.ToString();
        
        // Registering here and removing in OnDisable keeps AndroidCB bound only while the dialog
        // is shown; both exit paths deactivate this object, which triggers the removal.
        AdControl.Instance.eventDic.RegistEvent(EventCode.doubleAward_df, AndroidCB);

    }

    private void OnDisable()
    {

        AdControl.Instance.eventDic.RemoveEvent(EventCode.doubleAward_df, AndroidCB);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 继续游戏按钮
    /// </summary>
    public void Btn_OnContinueClick()
    {
        if (SceneControl.Instance.PlayCoin != 0)
        {
            // The main window's coin animation is requested only when there is a reward to
            // animate.
            MainWindow.Instance.isCreateAnimation = true;
        }
        else
        {
            MainWindow.Instance.isCreateAnimation = false;
        }

        UIMgr.Instance.ChangeWindow(UIWindowID.Main);
        SceneControl.Instance.ReStartGame();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 双倍奖励按钮
    /// </summary>
    public void Btn_OnDoubleAwardClick()
    {
        AdControl.Instance.ShowAd(AdLocation.DoubleAward_df);
        if (AdControl.isTest)
        {
            // In test mode a canned callback string is fed straight to AdControl, so the reward
            // flow runs without a real ad.
            AdControl.Instance.AndroidCallBack("2,1");
        }
    }

    void AndroidCB(bool isSuccess)
    {
        
        if (!isSuccess)
        {
            return;
        }
        // This is the only place in the dialog that grants gold; a failed callback returns above
        // and leaves the dialog open.
        GoldMgr.Instance.AddGold(SceneControl.Instance.PlayCoin);
        MainWindow.Instance.isCreateAnimation = true;
        UIMgr.Instance.ChangeWindow(UIWindowID.Main);

        SceneControl.Instance.ReStartGame();
        this.gameObject.SetActive(false);
    }
}
