/*
 * Marks a UI window as a dialog and tags it with its UIDlgId.
 */
using UnityEngine;

public class NewUIDlg : AbstractUIWindow
{
    [SerializeField]
    public UIDlgId dlg;
}
