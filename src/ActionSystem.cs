using System;

/// <summary>
/// 动画事件: the skin show raises these and the skin dialogs listen.
/// </summary>
public class ActionSystem
{
    private static ActionSystem _instance;

    public static ActionSystem Instance
    {
        get
        {
            if (_instance == null) _instance = new ActionSystem();
            return _instance;
        }
    }

    public Action OnShowEnd;
    public Action OnLightingUp;
    public Action OnGetShow;
}
