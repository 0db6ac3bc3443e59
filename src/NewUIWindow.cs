using UnityEngine;
public class NewUIWindow : AbstractUIWindow 
{
    [SerializeField] public UIWindowID window;

    private static readonly string folder = "prefab/UI/";
    public static GameObject GetPrefable(string path)
    {
        // Loads from a Resources folder under "prefab/UI/", so "Shop" resolves to
        // "prefab/UI/Shop".
        return (GameObject)Resources.Load (folder + path,typeof(GameObject));

    }
    public static NewUIWindow Create(string path)
    {
        GameObject gameObject = Instantiate (GetPrefable (path));
        // The copy starts inactive, so it stays hidden after creation.
        gameObject.SetActive (false);
        NewUIWindow newWindow = gameObject.GetComponent<NewUIWindow> ();
        // Registers the window under its serialized ID before returning it.
        UIWindowMount.Mount (newWindow.window, newWindow);
        return newWindow;
    }
}
