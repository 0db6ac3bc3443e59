/*
 * Shows one day of the sign-in calendar: its day label and gold amount. Refresh picks its mask and
 * highlight frame by comparing its day with SignInMgr's current day and today's claimed state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到item
/// </summary>
public class SignInItem : MonoBehaviour {

    [Header("类型")]
    public AwardType _type;
    [Header("天数")]
    public int days;
    [Header("金币数量")]
    public int goldNum;
    [Header("选中的框框")]
    public GameObject selectGo;
    [Header("蒙版")]
    public GameObject mask;
    [Header("天数信息")]
    public Text daysText;
    [Header("金币显示")]
    public Text goldText;

    // Use this for initialization
    void Start () {
        // The type is forced to gold here, whatever the Inspector set.
        _type = AwardType.Gold;
        // Example: days 3 and goldNum 100 display "第3天" and "x100".
        daysText.text = "第" + days + "天";
        goldText.text = "x" + goldNum;
    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        int curDay = SignInMgr.Instance.CurDay;
        // Earlier days are masked and unframed; today is framed, and masked only once claimed;
        // later days are plain.
        if (days < curDay)//已签到
        {
            mask.SetActive(true);
            selectGo.SetActive(false);
        }
        else if (days == curDay)//今天
        {
            if (SignInMgr.Instance.GetState)
            {
                mask.SetActive(true);
                selectGo.SetActive(true);
            }
            else
            {
                mask.SetActive(false);
                selectGo.SetActive(true);
            }
        }
        else
        {
            mask.SetActive(false);
            selectGo.SetActive(false);
        }
    }
}
