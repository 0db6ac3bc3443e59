/*
 * Defines the ids for windows, dialogs and tips, and a singleton UIMgr that maps each id to its
 * Inspector-assigned component. Start builds the maps and then shows the main window, so callers
 * need the maps built before they use the show methods. Windows are exclusive: ChangeWindow shows
 * one and hides the rest. Dialogs and tips are shown individually by id. Pressing Escape shows the
 * exit tip when AndroidUtil allows it.
 */
using System.Collections.Generic;
using UnityEngine;

public enum UIWindowID
{
    None = 0,
    Main,
    Playing,
}

/// <summary>
/// 所有界面id
/// </summary>
public enum UIDlgId
{
    None = 0,
    ResultDlg,          //结算页
    SkinDlg,            //皮肤
    PassDlg,            //过关
    ReviveDlg,          //复活
    DefeatedDlg,        //失败
    GuideDlg,           //引导
	ShowSkinDlg,		//15关解锁皮肤
    SignInDlg,          //签到界面
}

//所有提示id
public enum UITipId
{
    None = 0,
    ExitTip,            //退出提示
	BuyTip,				//购买提示
}

/// <summary>
/// 界面管理器
/// 启动界面中实例化
/// </summary>
public class UIMgr : MonoBehaviour
{
    [Header("Winow列表")]
    public NewUIWindow[] uiWindows;
    [Header("tip列表")]
    public NewUITip[] uiTips;
    [Header("dlg列表")]
    public NewUIDlg[] uiDlgs;

    [HideInInspector]
    public UIWindowID _curWondow;
    /// <summary>
    /// Assigned in Awake, so other components can use it from Start onward.
    /// </summary>
    public static UIMgr Instance;

    private Dictionary<UIWindowID, NewUIWindow> _dicWindow = new Dictionary<UIWindowID, NewUIWindow>();
    private Dictionary<UITipId, NewUITip> _dicTip = new Dictionary<UITipId, NewUITip>();
    private Dictionary<UIDlgId, NewUIDlg> _dicDlg = new Dictionary<UIDlgId, NewUIDlg>();
    public static readonly string Key_LuckyAwardTimes = "Key_LuckyAwardTimes";

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // The dictionaries must be filled before ChangeWindow, which only iterates registered
        // windows.
        InitData();
        ChangeWindow(UIWindowID.Main);
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (AndroidUtil.Instance.OnExit())
            {
                ShowTip(UITipId.ExitTip);
            }
        }    
    }

    /// <summary>
    /// 初始化，将集合里面的内容装进字典
    /// </summary>
    private void InitData()
    {
        for (int i = 0; i < uiWindows.Length; i++)
        {
            NewUIWindow window = uiWindows[i];
            UIWindowID id = window.window;
            // If two entries share an id, the first one in the array is kept and later ones are
            // ignored.
            if (_dicWindow.TryGetValue(id, out window) == false)
            {
                _dicWindow[id] = uiWindows[i];
            }
        }

        for (int i = 0; i < uiTips.Length; i++)
        {
            NewUITip tip = uiTips[i];
            UITipId id = tip.tip;
            if (_dicTip.TryGetValue(id, out tip) == false)
            {
                _dicTip[id] = uiTips[i];
            }
        }

        for (int i = 0; i < uiDlgs.Length; i++)
        {
            NewUIDlg dlg = uiDlgs[i];
            UIDlgId id = dlg.dlg;
            if (_dicDlg.TryGetValue(id, out dlg) == false)
            {
                _dicDlg[id] = uiDlgs[i];
            }
        }
    }

    /// <summary>
    /// 变化窗口
    /// </summary>
    public void ChangeWindow(UIWindowID id)
    {
        _curWondow = id;
        // An id with no registered window leaves every window hidden.
        foreach (UIWindowID i in _dicWindow.Keys)
        {
            if (id == i)
            {
                _dicWindow[i].Show();
            }
            else
            {
                _dicWindow[i].Hide();
            }
        }
    }

    /// <summary>
    /// 显示对话框
    /// </summary>
    public void ShowDlg(UIDlgId id)
    {
        // The dictionary indexer throws KeyNotFoundException for an id not assigned in the
        // Inspector; the same holds for ShowTip and HideDlg.
        _dicDlg[id].Show();
    }

    /// <summary>
    /// 显示tip
    /// </summary>
    /// <param name="id"></param>
    public void ShowTip(UITipId id, Params.Params p = null)
    {
        // The tip is shown before its parameters are set, and p may be null.
        _dicTip[id].Show();
        _dicTip[id].GetComponent<NewUITip>().SetParam(p);
    }

    /// <summary>
    /// 隐藏对话框
    /// </summary>
    public void HideDlg(UIDlgId id)
    {
        _dicDlg[id].Hide();
    }
}
