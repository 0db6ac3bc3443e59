/*
 * Pins a UI label 100 pixels above its target's screen position each frame.
 * PlayWindow.CreateNameText sets the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameItem : MonoBehaviour {

    [HideInInspector]
    public Transform target;

    void Start()
    {
    }

    void Update()
    {
        GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(target.position) + Vector3.up * 100;
    }
}
