/*
 * Controls the in-race HUD. Enabling destroys the previous race's name tags, resets the progress
 * bar and starts ToCountTime. ToCountTime drops the player in and waits for AISpawn to create the
 * AI racers. It then either opens the guide dialog or runs the 3-2-1 countdown in G_StartGame. The
 * countdown starts the race, shows the live ranking, player marker and bar, and hides the name
 * tags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayWindow : MonoBehaviour
{
    [Header("关卡等级")]
    public Text curLevelText;
    [Header("进度条")]
    public Image fillImage;
    [Header("整个进度条")]
    public GameObject barGo;
    [Header("倒计时")]
    public Image countTimeImage;
    [Header("排名显示")]
    public GameObject realRankGo;
    [Header("你")]
    public Transform playerSpTrans;
    [Header("名字列表父物体")]
    public Transform nameTrans;
    [Header("名字预置")]
    public GameObject nameGo;
    /// <summary>
    /// Holds the name tags made by CreateNameText. OnEnable creates the list, so the window must be
    /// enabled before any tag is added.
    /// </summary>
    private List<GameObject> nameList;
    public static PlayWindow Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Tag objects from the previous race are destroyed before their references are dropped.
        if (nameList != null)
        {
            for (int i = 0; i < nameList.Count; i++) Destroy(nameList[i]);
            nameList.Clear();
        }
        else nameList = new List<GameObject>();

        countTimeImage.gameObject.SetActive(false);
        // Reset here because Update only ever lets the fill grow.
        fillImage.fillAmount = 0;
        playerSpTrans.gameObject.SetActive(false);
        StartCoroutine(ToCountTime());
        curLevelText.text = SceneControl.Instance.CurLevel.ToString();
    }

    void OnDisable()
    {
        RankSetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
        // Max keeps the fill from shrinking if the progress value drops.
        fillImage.fillAmount = Mathf.Max(fillImage.fillAmount, RoadMgr.Instance.GameProgress(Vector3.zero));
    }

    void LateUpdate()
    {
        // Runs in LateUpdate so the marker uses the player's position after this frame's Update
        // calls.
        ShowPlayerSprite();
    }

    IEnumerator ToCountTime()
    {
        Player.Instance.AddRigbody();
        SoundSys.Instance.PlaySoundByType(SoundType.Down, 1f, 1f);
        // The guide or countdown starts only after the AI spawning coroutine has finished.
        yield return StartCoroutine(AISpawn.Instance.CreateAIPlayer());
        // In the guide state only the guide dialog opens here and the countdown is not started.
        // Any state other than Guide or Normal does neither.
        if (GuideMgr.Instance.State == GameState.Guide)
        {
            UIMgr.Instance.ShowDlg(UIDlgId.GuideDlg);
        }
        else if (GuideMgr.Instance.State == GameState.Normal)
        {
            StartCoroutine(G_StartGame());
        }
    }

    public IEnumerator G_StartGame()
    {
        // About 3.8 seconds pass from the first beep to the race start.
        countTimeImage.gameObject.SetActive(true);
        SoundSys.Instance.PlaySoundByType(SoundType.Ready_3, 1f, 1f);
        yield return new WaitForSeconds(1f);
        SoundSys.Instance.PlaySoundByType(SoundType.Ready_2, 1f, 1f);
        yield return new WaitForSeconds(1f);
        SoundSys.Instance.PlaySoundByType(SoundType.Ready_1, 1f, 1f);
        yield return new WaitForSeconds(1f);
        SoundSys.Instance.PlaySoundByType(SoundType.StartGame, 1f, 1f);
        yield return new WaitForSeconds(0.8f);
        countTimeImage.gameObject.SetActive(false);
        SceneControl.Instance.StartGame();
        RankSetActive(true);
        playerSpTrans.gameObject.SetActive(true);
        // Name tags are hidden once the race starts. Null entries are skipped.
        for (int i = 0; i < nameList.Count; i++)
        {
            if (nameList[i] != null)
            {
                nameList[i].SetActive(false);
            }
        }
        //加载广告
        AdControl.Instance.ShowAd(AdLocation.PlayGame, null);
        barGo.SetActive(true);
    }

    public void CreateNameText(Transform target)
    {
        GameObject _go = GameObject.Instantiate(nameGo, nameTrans);
        _go.transform.localScale = Vector3.one;
        _go.transform.localEulerAngles = Vector3.zero;
        // The label text comes from the target's RankDetail name. NameItem then keeps the label
        // following the target.
        _go.GetComponent<Text>().text = target.GetComponent<RankDetail>().name;
        _go.GetComponent<NameItem>().target = target;
        _go.SetActive(true);

        nameList.Add(_go);
    }

    public void RankSetActive(bool isActive)
    {
        realRankGo.SetActive(isActive);
    }

    public void PassLevel()
    {
        playerSpTrans.gameObject.SetActive(false);
        barGo.SetActive(false);
    }
    private void ShowPlayerSprite()
    {
        Vector3 pos = Player.Instance.transform.position;
        playerSpTrans.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(pos) + Vector3.up * 100;
    }
}
