/*
 * Base window that shows or hides itself by toggling its GameObject's active state; subclasses may
 * override both.
 */
using UnityEngine;

public class AbstractUIWindow : MonoBehaviour
{
    virtual public void Show()
    {
        this.gameObject.SetActive(true);
    }

    virtual public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public GameObject getGameObject
    {
        get
        {
            return this.gameObject;
        }
    }
}
