/*
 * Builds the current level's road and tracks progress along it. Start seeds a PlayerPrefs table of
 * per-level AI counts for levels 1 to 50 once, then parses it into _dic. UpLoadRoad clears the
 * children and picks a road index: the level itself while it is within the configured modes,
 * otherwise a slot from a stored shuffled list of values between leftLimit and rightLimit. It
 * instantiates that road and records the "end"-tagged position that GameProgress measures against.
 * Awake takes the configs from Launch and sets the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡管理
/// </summary>
public class RoadMgr : MonoBehaviour
{
    private static readonly string Key_BallRacer_AICreateNumber = "Key_BallRacer_AICreateNumber";
    private static readonly string Key_BallRacer_LastRandomLevel = "Key_BallRacer_LastRandomLevel";
    private static readonly string Key_BallRacer_RandomLevelList = "Key_BallRacer_RandomLevelList";

    public static RoadMgr Instance;
    /// <summary>
    /// 加速buff
    /// </summary>
    [Header("加速Buff")]
    public GameObject addSpeedGo;
    /// <summary>
    /// 减速buff
    /// </summary>
    [Header("减速Buff")]
    public GameObject cutSpeedGo;
    /// <summary>
    /// 金币buff
    /// </summary>
    [Header("金币")]
    public GameObject goldGo;
    /// <summary>
    /// 吃金币特效
    /// </summary>
    [Header("吃金币特效")]
    public GameObject ef_eatGoldGo;
    /// <summary>
    /// 加速特效
    /// </summary>
    [Header("加速特效")]
    public GameObject ef_addSpeedGo;
    /// <summary>
    /// 通关特效
    /// </summary>
    [Header("通关")]
    public GameObject ef_passLevelGo;
    /// <summary>
    /// 转弯特效
    /// </summary>
    [Header("转弯")]
    public GameObject ef_turnAroundGo;

    private RoadTypeListConfig _roadTypeListConfig;
    private RoadConfig _roadConfig;

    /// <summary>
    /// Either the level number or a value from the shuffled list; ReturnAINumber also uses it as
    /// the key into _dic.
    /// </summary>
    private int _curRoadIndex;
    /// <summary>
    /// 预先配置好的创建的数量
    /// </summary>
    private Dictionary<int, int> _dic;
    /// <summary>
    /// 关卡循环左界
    /// </summary>
    [Header("关卡循环左界")]
    public int leftLimit = 10;
    /// <summary>
    /// 关卡循环右界
    /// </summary>
    [Header("关卡循环右界")]
    public int rightLimit = 20;
    /// <summary>
    /// Filled by RecursionIndex with distinct values and saved as text by InitRoadLevelData.
    /// </summary>
    List<int> roadIDList;
    private Vector3 endPosition;
    private Vector3 startPosition = Vector3.zero;

    private void Awake()
    {
        Instance = this;
        _roadTypeListConfig = Launch.Instance._roadTypeListConfig;
        _roadConfig = Launch.Instance._roadConfig;
    }
    // Use this for initialization
    void Start()
    {
        SaveAIData();
        ParseAINumberData();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// 储存AI拼接赛道的数据
    /// </summary>
    void SaveAIData()
    {
        int count = 2;
        string dData = PlayerPrefs.GetString(Key_BallRacer_AICreateNumber, string.Empty);
        // Once the table is stored it is never regenerated, so the AI counts persist across
        // sessions.
        if (dData != string.Empty)
        {
            return;
        }

        for (int i = 0; i < 50; i++)
        {
            // Random.Range on ints excludes the upper bound. For i = 0 this is Range(2, 3), always
            // 2. For i = 20 it is Range(4, 6), giving 4 or 5. For i = 49 it is Range(6, 9), giving
            // 6 to 8. Entries read like "1,2;2,2;".
            count = Random.Range(Mathf.Min(i / 10 + 2, 6), Mathf.Min(i / 6 + 3, 9));
            dData += string.Format("{0},{1};", i + 1, count);
        }
        PlayerPrefs.SetString(Key_BallRacer_AICreateNumber, dData);
    }

    /// <summary>
    /// 解析数据
    /// </summary>
    void ParseAINumberData()
    {
        if (_dic != null)
        {
            _dic.Clear();
        }
        else
        {
            _dic = new Dictionary<int, int>();
        }

        string dData = PlayerPrefs.GetString(Key_BallRacer_AICreateNumber, string.Empty);
        if (dData == null || dData == string.Empty)
        {
            Debug.LogError("sData is null !");
            return;
        }

        // The trailing ';' yields an empty entry that RemoveEmptyEntries drops; int.Parse throws
        // on non-numeric text and Dictionary.Add throws on a repeated level key.
        string[] items = dData.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < items.Length; i++)
        {
            string[] group = items[i].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (group[0] != string.Empty && group[1] != string.Empty)
            {
                _dic.Add(int.Parse(group[0]), int.Parse(group[1]));
            }
        }
    }

    public int ReturnAINumber()
    {
        // Throws KeyNotFoundException when _curRoadIndex is not among the parsed keys 1 to 50.
        return _dic[_curRoadIndex];
    }

    /// <summary>
    /// 加载板子
    /// </summary>
    public void UpLoadRoad()
    {
        // 销毁当前所有的路块
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            // Destroy is deferred to the end of the frame; the "end" search below keeps the last
            // match it meets.
            Destroy(transform.GetChild(i).gameObject, 0f);
        }

        int modeCount = _roadTypeListConfig.GetModeCount();
        int level = SceneControl.Instance.CurLevel;

        // With 30 modes, level 25 uses road index 25 directly.
        if (modeCount >= level)
        {
            _curRoadIndex = level;
        }
        else
        {
            //随机一组数字
            if ((level - modeCount) % (rightLimit - leftLimit) == 1)
            {
                // The cycle length is rightLimit - leftLimit, 10 by default. With 30 modes, level
                // 31 gives 1 % 10 = 1 and regenerates the list. Levels 32 to 39 read slots 2 to 9,
                // level 40 gives 0 and reads slot 0, and level 41 regenerates again.
                InitRoadLevelData();
            }

            _curRoadIndex = ParseRoadLevelData((level - modeCount) % (rightLimit - leftLimit));
        }

        // The index selects a road info whose roadName names the prefab; the copy is parented here
        // with unit scale and no rotation.
        GameObject roadObj = Instantiate(_roadTypeListConfig.GetRoadMode(_roadConfig.GetRoadInfo(_curRoadIndex).roadName), this.transform);
        roadObj.transform.localScale = Vector3.one;
        roadObj.transform.localEulerAngles = Vector3.zero;
        roadObj.SetActive(true);

        Transform[] allRoad = GetComponentsInChildren<Transform>();

        foreach (Transform item in allRoad)
        {
            if (item.tag == "end")
            {
                endPosition = item.position;
            }
        }
    }

    /// <summary>
    /// 解析关卡数据
    /// (通过关卡数解析出循环关卡值)
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    int ParseRoadLevelData(int index)
    {
        string levelData = PlayerPrefs.GetString(Key_BallRacer_RandomLevelList, string.Empty);
        if (levelData == string.Empty)
        {
            // Falls back to road 1 when no list has been stored.
            return 1;
        }

        string[] levelDatas = levelData.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        // index must be less than the number of stored entries, otherwise this throws
        // IndexOutOfRangeException.
        return int.Parse(levelDatas[index]);
    }
    /// <summary>
    /// 初始化关卡数据
    /// </summary>
    void InitRoadLevelData()
    {
        // Skips regeneration when the list was already built for this level, so playing the same
        // level again keeps the same order.
        if (PlayerPrefs.GetInt(Key_BallRacer_LastRandomLevel, 1) == SceneControl.Instance.CurLevel)
        {
            return;
        }

        if (roadIDList != null)
        {
            roadIDList.Clear();
        }
        else
        {
            roadIDList = new List<int>();
        }

        // Draws rightLimit - leftLimit distinct values from the rightLimit - leftLimit + 1
        // candidates; with defaults that is 10 of the 11 values 10 to 20, so one value is left out
        // each cycle.
        for (int i = 0; i < (rightLimit - leftLimit); i++)
        {
            RecursionIndex();
        }
        string data = string.Empty;

        for (int i = 0; i < roadIDList.Count; i++)
        {
            // Produces text such as "12,15,10,"; the trailing comma becomes an empty entry that
            // ParseRoadLevelData drops.
            data += roadIDList[i] + ",";
        }

        PlayerPrefs.SetString(Key_BallRacer_RandomLevelList, data);
        PlayerPrefs.SetInt(Key_BallRacer_LastRandomLevel, SceneControl.Instance.CurLevel);
    }
    /// <summary>
    /// 递归随机索引
    /// 递归 保证范围内的每个整数只出现一次
    /// </summary>
    /// <returns></returns>
    int RecursionIndex()
    {
        //在循环序号的数量值范围里获取一个值   10~20中随机一个数(10,20)   
        int index = Random.Range(leftLimit, rightLimit + 1);

        // A linear scan for duplicates; on a hit the whole draw is retried by recursion. When 9 of
        // 11 values are taken, each retry succeeds with chance 2/11, so depth is random but ends.
        for (int i = 0; i < roadIDList.Count; i++)
        {
            //判断是否已经被获取，如果已有当前序列的值，则继续递归
            if (index == roadIDList[i])
            {
                return RecursionIndex();
            }
        }
        //序列数量中从未拿过当前数中的值之后，将该值添加到序列中去
        roadIDList.Add(index);

        return index;
    }
    /// <summary>
    /// The default argument is the origin.
    /// </summary>
    public float GameProgress(Vector3 startPos = new Vector3())
    {
        Vector3 road = endPosition - startPos; //决定路线的向量
        Vector3 player = Player.Instance.transform.position - startPos;//计算玩家与路线形成的向量
        Debug.DrawLine(startPos, Player.Instance.transform.position, Color.red);
        Debug.DrawLine(startPos, endPosition, Color.green);
        // The dot of the two unit vectors is the cosine of the angle between them; a player
        // standing exactly on startPos normalizes to zero and gives 0.
        float cos = Vector3.Dot(player.normalized, road.normalized);//点积运算
        // The player's distance along the road divided by the road length. With start at the
        // origin, end (0,0,100) and player (3,0,40), this gives 40 / 100 = 0.4. The value is not
        // clamped, so it goes negative behind the start and above 1 past the end.
        return player.magnitude * cos / road.magnitude;
    }
}
