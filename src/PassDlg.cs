/*
 * Runs when the player finishes. It shows the final rank, waits two seconds, then waits up to
 * about three more for all racers to finish. After that it hides the race HUD, opens the result
 * dialog and hides itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PassDlg : MonoBehaviour
{
    [Header("提示标语")]
    public Text titleText;
    [Header("名次")]
    public Text nameText;

    void OnEnable()
    {
        StartCoroutine(SkipResultDlg());
    }

    void Start()
    {
    }

    void Update()
    {
    }

    IEnumerator SkipResultDlg()
    {
        float curTime = 3;
        int endRank = Player.Instance.GetComponent<RankDetail>().endRank;
        // Rank 1 gets the success title.
        titleText.text = endRank == 1 ? "闯关成功！" : "完成！";
        nameText.text = "第" + endRank + "名";
        yield return new WaitForSeconds(2);
        while (!GameMgr.Instance.AllPassLevel() && curTime > 0)
        {
            curTime -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
            Debug.LogError("curTime == " + curTime);
        }
        PlayWindow.Instance.PassLevel();
        UIMgr.Instance.ShowDlg(UIDlgId.ResultDlg);
        GetComponent<NewUIDlg>().Hide();
    }
}
