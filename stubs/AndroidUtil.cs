// Stand-in for the Android device side: rewarded ads are offered, the back key shows the game's own
// exit tip, and an ad request is only printed (no ad SDK runs here).
using UnityEngine;

public class AndroidUtil
{
    private static AndroidUtil _instance;

    public static AndroidUtil Instance
    {
        get
        {
            if (_instance == null) _instance = new AndroidUtil();
            return _instance;
        }
    }

    /// <summary>Whether rewarded ads are offered.</summary>
    public bool HideAD() { return true; }

    /// <summary>Whether the game shows its own exit tip on the back key.</summary>
    public bool OnExit() { return true; }

    public void ShowAd(string location) { Engine.Output("ad requested: " + location); }
}
