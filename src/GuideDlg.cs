/*
 * Tutorial overlay kept in step with GuideMgr.Step. Each frame, Update first applies the state of
 * the cached _step. Steps 0 and 2 freeze game time while the pointer is held, steps 1 and 3 freeze
 * it while released, and each step toggles the hand hints. Step 4 dims the background. Update then
 * compares the cache with GuideMgr. On a change it shows only the hint text whose index equals the
 * new step, and at step 4 it reveals the finish button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideDlg : MonoBehaviour
{
    [Header("下一步")]
    public GameObject nextGo;
    [Header("完成教程")]
    public GameObject finishGo;
    [Header("提示手势图片_1")]
    public GameObject handImage_1;
    [Header("提示手势图片_2")]
    public GameObject handImage_2;
    [Header("提示文字")]
    public GameObject[] hintTextGo;
    [Header("提示底框")]
    public GameObject hintGo;
    [Header("背景")]
    public Image bgImage;

    private int _step;

    private void OnEnable()
    {
        // Alpha is reset to 0 so the background stays transparent until step 4 sets it to 0.6.
        bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, 0f);
        nextGo.SetActive(true);
        finishGo.SetActive(false);
        for (int i = 0; i < hintTextGo.Length; i++)
        {
            hintTextGo[i].SetActive(false);
        }
        // Requires hintTextGo to hold at least one element; index 0 is the first step's text.
        hintTextGo[0].SetActive(true);
        // Cached so the change check in Update can detect when GuideMgr moves on.
        _step = GuideMgr.Instance.Step;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The switch runs with the previous step on the frame the step changes, so a new step's
        // state first applies on the next frame.
        switch (_step)
        {
            case 0:
                // Holding the pointer freezes the game (timeScale 0); releasing lets it run.
                if (!Input.GetMouseButton(0))
                {
                    Time.timeScale = 1.0f;
                }
                else
                {
                    Time.timeScale = 0f;
                }
                handImage_1.SetActive(false);
                handImage_2.SetActive(false);
                break;

            case 1:
                // Inverted rule: the player must keep holding for time to run, and releasing
                // freezes it.
                if (Input.GetMouseButton(0))
                {
                    Time.timeScale = 1.0f;
                }
                else
                {
                    Time.timeScale = 0f;
                }
                handImage_1.SetActive(true);
                handImage_2.SetActive(false);
                hintGo.SetActive(true);
                break;

            case 2:
                if (!Input.GetMouseButton(0))
                {
                    Time.timeScale = 1.0f;
                }
                else
                {
                    Time.timeScale = 0f;
                }
                handImage_1.SetActive(false);
                handImage_2.SetActive(true);
                hintGo.SetActive(true);
                break;

            case 3:
                if (Input.GetMouseButton(0))
                {
                    Time.timeScale = 1.0f;
                }
                else
                {
                    Time.timeScale = 0f;
                }

                handImage_1.SetActive(true);
                handImage_2.SetActive(false);
                hintGo.SetActive(true);
                break;

            // timeScale is not set here, so it keeps the value from the last frame that ran step
            // 3.
            case 4:
                handImage_1.SetActive(false);
                handImage_2.SetActive(false);
                hintGo.SetActive(true);
                bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, 0.6f);
                break;

            default:
                break;
        }

        if (_step != GuideMgr.Instance.Step)
        {
            _step = GuideMgr.Instance.Step;

            if (_step == 4)
            {
                finishGo.SetActive(true);
            }

            for (int i = 0; i < hintTextGo.Length; i++)
            {
                // Text i is shown only when _step equals i; a step at or beyond the array length
                // hides every text.
                hintTextGo[i].SetActive(_step == i);
            }
        }
    }

    /// <summary>
    /// 下一步
    /// </summary>
    public void Btn_OnNextStepClick()
    {
        // The coroutine runs on this component, so it stops if this dialog's GameObject is
        // deactivated.
        StartCoroutine(PlayWindow.Instance.G_StartGame());
        nextGo.SetActive(false);
        hintGo.SetActive(false);
    }
    /// <summary>
    /// 完成教程
    /// </summary>
    public void Btn_OnFinishGuideClick()
    {
        // GuideMgr is told the guide is over before the dialog hides itself through its NewUIDlg.
        GuideMgr.Instance.GuideOver();
        finishGo.SetActive(false);
        GetComponent<NewUIDlg>().Hide();
    }
}
