/*
 * Parents windows under this object through a static singleton set in Awake, so static calls made
 * before Awake fail. Mounting rejects an id that is already present and resets the window's local
 * transform. ChangeWindows creates a window from its path when not yet mounted, then shows only
 * that id and hides the others.
 */
using System.Collections.Generic;
using UnityEngine;

//UI窗口挂载
public class UIWindowMount : AbstractUIWindow {

    private static UIWindowMount _instance;

    private Dictionary<UIWindowID, NewUIWindow> mWindows;
    private Dictionary<UIWindowID, string> mWindowsPath;

    public UIWindowMount()
    {
        mWindows = new Dictionary<UIWindowID, NewUIWindow>();
        // Only Main has a creation path, so ChangeWindows with any other unmounted id throws
        // KeyNotFoundException.
        mWindowsPath = new Dictionary<UIWindowID, string>()
        {
            {UIWindowID.Main,"MainWindow" }
        };
    }

    void Awake()
    {
        _instance = this;
    }

    public static void Mount(UIWindowID s,NewUIWindow w)
    {
        _instance.MountWindow(s, w);
    }

    public void MountWindow(UIWindowID s, NewUIWindow w)
    {
        if (mWindows.ContainsKey(s))
        {
            Debug.LogError(s + "is mount");
            return;
        }

        mWindows.Add(s, w);
        w.getGameObject.transform.SetParent(transform);
        resetPos(w.getGameObject.transform);
    }

    public static void ChangeWindows(UIWindowID id,string name)
    {
        if (!_instance.mWindows.ContainsKey(id))
        {
            // Only the path is passed; changeWindow below shows nothing new unless the created
            // window has been mounted under this id.
            NewUIWindow.Create(_instance.mWindowsPath[id]);
        }
        _instance.changeWindow(id);
    }

    private void changeWindow(UIWindowID id)
    {
        foreach(UIWindowID s in mWindows.Keys)
        {
            NewUIWindow w = mWindows[s];
            if (s == id)
            {
                w.Show();
            }
            else
            {
                w.Hide();
            }
        }
    }

    private void resetPos(Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        t.localEulerAngles = Vector3.zero;
    }
}
