using UnityEngine;

public class CDTime : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 把时间对象设置为非活动状态
    /// </summary>
    public void SetActiveSatate()
    {
        // This is meant to be called from outside, for example as an animation event, to hide the
        // timer.
        this.gameObject.SetActive(false);
    }
}
