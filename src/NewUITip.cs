/*
 * A UI tip window that holds a parameter object and tells subscribers when it changes. GetPrefable
 * loads prefabs from Resources under prefab/UI/.
 */
using System;
using UnityEngine;
using Params;

public class NewUITip : AbstractUIWindow
{
    [SerializeField]
    public UITipId tip = default(UITipId);
    public Params.Params mParam;

    private static readonly string folder = "prefab/UI/";

    public static GameObject GetPrefable(string path)
    {
        return Resources.Load<GameObject>(folder + path);
    }

    public void SetParam(Params.Params param)
    {
        this.mParam = param;
        // Subscribers are notified only if any are attached.
        if (this.onParamChange != null)
        {
            this.onParamChange(this.mParam);
        }
    }

    public event Action<Params.Params> onParamChange;
}
