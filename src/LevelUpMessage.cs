/*
 * Drives one upgrade button for either speed or acceleration, picked by type. Refresh reads the
 * current percent from SceneControl, works out the coin cost and switches the mask, upgrade, ad,
 * gold and max-level objects. A click either pays through ExpendMgr or, while coins fall short and
 * the ad offer is still open, shows an ad whose result comes back through AndroidCB. Both paths
 * end in LevelUp, which raises the stat, updates the player and MainWindow, and spawns a hint
 * copy. Click handling parses the cost that Refresh wrote into levelUpGoldText, so Refresh must
 * run before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpMessage : MonoBehaviour {
    public LevelUpType type;
    [Header("当前百分比")]
    public Text percentText;
    [Header("升级所需金币")]
    public Text levelUpGoldText;
    [Header("蒙版")]
    public GameObject maskGo;
    [Header("升级图标")]
    public GameObject upGo;
    [Header("金币不足")]
    public GameObject goldTitleGo;
    [Header("生成位置")]
    public Transform createPos;
    [Header("显示金币")]
    public GameObject goldGo;
    [Header("满级")]
    public GameObject maxGo;
    [Header("升级提示")]
    public GameObject hintText;
    [Header("广告图片")]
    public GameObject adGo;

    /// <summary>
    /// True until an ad-funded upgrade succeeds. OnEnable resets it, so the ad offer comes back
    /// each time the button is enabled.
    /// </summary>
    private bool isFirstTime;
    /// <summary>
    /// Throttles the coin-shortage popup. A popup may spawn only while this is negative, and
    /// spawning sets it back to 1, so popups are at least about one second apart.
    /// </summary>
    private float titleTimer = 1.0f;

    void OnEnable()
    {
        // Set before Refresh so the ad offer counts as open when the button states are chosen.
        isFirstTime = true;
        Refresh();

        if (type == LevelUpType.Speed)
        {
            // Each type listens on its own event code. OnDisable removes the same pair, so no
            // callbacks arrive while the button is disabled.
            AdControl.Instance.eventDic.RegistEvent(EventCode.freeLevelUp_sp, AndroidCB);
        }
        if (type == LevelUpType.Accelerate)
        {
            AdControl.Instance.eventDic.RegistEvent(EventCode.freeLevelUp_ac, AndroidCB);
        }
    }

    void OnDisable()
    {
        if (type == LevelUpType.Speed)
        {
            AdControl.Instance.eventDic.RemoveEvent(EventCode.freeLevelUp_sp, AndroidCB);
        }
        if (type == LevelUpType.Accelerate)
        {
            AdControl.Instance.eventDic.RemoveEvent(EventCode.freeLevelUp_ac, AndroidCB);
        }
    }

    void Update()
    {
        // Below -10 the timer also drops an extra 5 per frame. Any negative value already allows
        // the popup.
        if (titleTimer < -10)
        {
            titleTimer -= 5;
        }
        titleTimer -= Time.deltaTime;
    }

    public void Btn_OnLevelUpClick()
    {
        // A stat at max level ignores clicks entirely.
        if (type == LevelUpType.Speed && SceneControl.Instance.MaxLevelOfSpeed())
        {
            return;
        }
        if (type == LevelUpType.Accelerate && SceneControl.Instance.MaxLevelOfAccelerated())
        {
            return;
        }
        // The ad route needs three things: the cost is above the coin count, the offer is still
        // open, and HideAD() is true. In every other case ExpendMgr.Buy decides.
        if (int.Parse(levelUpGoldText.text) > GoldMgr.Instance.GetCoin && isFirstTime && AndroidUtil.Instance.HideAD())
        {
            if (type == LevelUpType.Speed)
            {
                AdControl.Instance.ShowAd(AdLocation.FreeLevelUp_sp, null);
            }
            if (type == LevelUpType.Accelerate)
            {
                AdControl.Instance.ShowAd(AdLocation.FreeLevelUp_ac, null);
            }
            // AndroidCB reads the type from MainWindow rather than from this field, so it is
            // stored here before the ad result can arrive.
            MainWindow.Instance.callBackType = type;
            // In test mode the ad result is simulated at once through AndroidCallBack.
            if (AdControl.isTest)
            {
                if (type == LevelUpType.Accelerate)
                {
                    AdControl.Instance.AndroidCallBack("7,1");
                }
                if (type == LevelUpType.Speed)
                {
                    AdControl.Instance.AndroidCallBack("8,1");
                }
            }
        }
        else
        {
            // Buy reports through the callback: success upgrades the stat, failure may spawn the
            // shortage popup.
            ExpendMgr.Instance.Buy(int.Parse(levelUpGoldText.text), isSuccess =>
            {
                if (isSuccess)
                {
                    LevelUp(type);
                }
                else
                {
                    if (titleTimer < 0)
                    {
                        // The popup is a new copy placed at createPos with its local transform
                        // reset. Nothing in this class destroys it.
                        GameObject _go = GameObject.Instantiate(goldTitleGo, createPos);
                        _go.transform.localPosition = Vector3.zero;
                        _go.transform.localScale = Vector3.one;
                        _go.transform.localEulerAngles = Vector3.zero;
                        _go.SetActive(true);
                        titleTimer = 1.0f;
                    }
                }
            });
        }
    }

    private void AndroidCB(bool isSuccess)
    {
        // A failed ad changes nothing and leaves the offer open.
        if (!isSuccess) return;

        // Clearing the flag closes the ad offer until the next enable.
        isFirstTime = false;
        LevelUp(MainWindow.Instance.callBackType);
    }

    private void LevelUp(LevelUpType _type)
    {
        Debug.LogError("_type == " + _type);
        if (_type == LevelUpType.Speed)
        {
            SceneControl.Instance.AddSpeedPercent();
        }
        if (_type == LevelUpType.Accelerate)
        {
            SceneControl.Instance.AddAcceleratedPercent();
        }
        // The player's speed is recomputed first. MainWindow.Refresh then redraws gold and calls
        // Refresh on every LevelUpMessage in its list.
        Player.Instance.RefreshSpeed();

        MainWindow.Instance.Refresh();

        SoundSys.Instance.PlaySoundByType(SoundType.LevelUp, 1f, 1f);
        // The hint is cloned under this object and left active.
        GameObject _go1 = Instantiate(hintText, transform);
        _go1.transform.localScale = Vector3.one;
        _go1.transform.localEulerAngles = Vector3.zero;
        _go1.SetActive(true);
    }

    public void Refresh()
    {
        // Stays 100 for any type other than the two handled, which gives a cost of 100.
        int curPercent = 100;
        bool isMax = false;

        switch (type)
        {
            case LevelUpType.Accelerate:
                curPercent = SceneControl.Instance.CurAcceleratedPercent;
                isMax = SceneControl.Instance.MaxLevelOfAccelerated();
                break;
            case LevelUpType.Speed:
                curPercent = SceneControl.Instance.CurSpeedPercent;
                isMax = SceneControl.Instance.MaxLevelOfSpeed();
                break;
            default:
                break;
        }
        percentText.text = curPercent + "%";
        // The cost rises 100 coins per 5 percent, using integer division. At 100% the cost is
        // (5/5)*100 = 100, at 120% it is (25/5)*100 = 500, and 103% still costs 100.
        levelUpGoldText.text = ((curPercent - 95) / 5 * 100).ToString();
        bool isCan = ((curPercent - 95) / 5 * 100) <= GoldMgr.Instance.GetCoin;
        // With HideAD() true, an unaffordable upgrade still shows the up icon and ad badge while
        // the offer is open. Once the offer is used, the mask shows instead.
        if (AndroidUtil.Instance.HideAD())
        {
            maskGo.SetActive(!isCan && !isFirstTime || isMax);
            upGo.SetActive((isCan || isFirstTime) && !isMax);
            adGo.SetActive(!isCan && !isMax && isFirstTime);
        }
        else
        {
            // Without ads, the buttons follow affordability alone and the ad badge stays hidden.
            maskGo.SetActive(!isCan || isMax);
            upGo.SetActive(isCan && !isMax);
            adGo.SetActive(false);
        }
        // At max level the gold cost is swapped for the max marker.
        goldGo.SetActive(!isMax);
        maxGo.SetActive(isMax);
    }
}
