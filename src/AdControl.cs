using UnityEngine;

/// <summary>
/// 广告控制: asks the Android side for an ad and routes its answer to the dialog that registered
/// for that EventCode.
/// </summary>
public class AdControl
{
    private static AdControl _instance;

    public static AdControl Instance
    {
        get
        {
            if (_instance == null) _instance = new AdControl();
            return _instance;
        }
    }

    /// <summary>
    /// No ad SDK runs in this build, so each caller answers its own ad through AndroidCallBack.
    /// </summary>
    public static bool isTest = true;

    public EventDictionary<EventCode, bool> eventDic = EventDictionary<EventCode, bool>.Create();

    public void ShowAd(AdLocation location, Params.Params param = null)
    {
        AndroidUtil.Instance.ShowAd(location.ToString());
    }

    /// <summary>
    /// The Android side answers "N,R": N is the EventCode plus one, R is 1 when the ad was watched.
    /// </summary>
    public void AndroidCallBack(string data)
    {
        string[] items = data.Split(',');
        eventDic.Execute((EventCode)(int.Parse(items[0]) - 1), int.Parse(items[1]) == 1);
    }
}
