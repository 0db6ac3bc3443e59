using UnityEngine;

public class ExitTip : MonoBehaviour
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
    /// 确定退出应用程序
    /// </summary>
    public void Btn_OnExitGameClick()
    {
        Application.Quit();
        // Application.Quit is ignored in the editor, so the prompt just closes there.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 取消退出游戏
    /// </summary>
    public void Btn_OnCancelClick()
    {
        this.gameObject.SetActive(false);
    }
}
