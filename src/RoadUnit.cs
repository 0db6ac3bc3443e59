/*
 * One board of a road piece. InitData takes buff settings from _boardInfo when one is set and
 * spawns buff objects as children from RoadMgr's prefabs. It also sets the turn trigger, pillar
 * and model orientation by the owning RoadItem's road type. Forward pieces lay buffs along local z
 * with no rotation, and Right pieces lay them along local x turned 90° about y. InitData needs
 * _roadItem, _roadUnitInfo, RoadMgr.Instance and the three child objects assigned before it runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 路块板子
/// </summary>
public class RoadUnit : MonoBehaviour
{
    public BoardType _boardType;
    [HideInInspector]
    public List<RoadUnitInfo> _roadUnitInfo;
    /// <summary>
    /// _roadItem._roadType picks the placement axis, the trigger tag and the model rotation.
    /// </summary>
    [HideInInspector]
    public RoadItem _roadItem;

    /// <summary>
    /// Compared with _roadUnitInfo.Count - 1 to find the last board of the piece.
    /// </summary>
    [Header("板子索引")]
    public int boardIndex;
    [Header("是否有Buff")]
    public bool isHave;
    [Header("Buff类型")]
    public BuffType _buffType;
    /// <summary>
    /// The number of copies spawned; zero or less spawns none.
    /// </summary>
    [Header("buff数量(金币和加速才有多个)")]
    public int _buffNumber;

    [Header("是否开启柱子")]
    public bool isOpenPillar;
    /// <summary>
    /// When set, overrides the inspector values of isHave, buff type, buff number and pillar.
    /// </summary>
    [HideInInspector]
    public BoardInfo _boardInfo;

    /// <summary>
    /// 转弯检测点
    /// </summary>
    public GameObject turnTriggerGo;

    public GameObject pillarGo;

    public GameObject modelGo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // With no _boardInfo the board gets no buffs even if isHave was ticked, while isOpenPillar
        // keeps its inspector value.
        isHave = false;
        if (_boardInfo != null)
        {
            isHave = _boardInfo.isHave;
            _buffType = _boardInfo._buffType;
            _buffNumber = _boardInfo._buffNumber;
            isOpenPillar = _boardInfo.isOpenPillar;
        }
        // Buffs are only placed on Forward and Right pieces; any other road type gets none.
        if (isHave)
        {
            //垂直
            if (_roadItem._roadType == RoadType.Forward)
            {
                // Each call instantiates a fresh set of children, so calling InitData twice
                // doubles the buffs.
                switch (_buffType)
                {
                    //添加金币
                    case BuffType.Coin:
                        for (int i = 0; i < _buffNumber; i++)
                        {
                            GameObject goldObj = Instantiate(RoadMgr.Instance.goldGo, this.transform);
                            goldObj.transform.localScale = Vector3.one;
                            goldObj.transform.localEulerAngles = Vector3.zero;
                            // Three coins sit at local z 0, 0.8 and 1.6, the first on the board's
                            // origin.
                            goldObj.transform.localPosition = Vector3.forward * 0.8f * i;
                            goldObj.SetActive(true);
                        }
                        break;
                    //添加减速Buff
                    case BuffType.CutSpeed:
                        for (int i = 0; i < _buffNumber; i++)
                        {
                            GameObject cutSpeedObj = Instantiate(RoadMgr.Instance.cutSpeedGo, this.transform);
                            cutSpeedObj.transform.localScale = Vector3.one;
                            cutSpeedObj.transform.localEulerAngles = Vector3.zero;
                            // Slow buffs are spaced 3.5 apart: 0, 3.5, 7.
                            cutSpeedObj.transform.localPosition = Vector3.forward * 3.5f * i;
                            cutSpeedObj.SetActive(true);
                        }
                        break;
                    //添加加速Buff
                    case BuffType.AddSpeed:
                        for (int i = 0; i < _buffNumber; i++)
                        {
                            GameObject addSpeedObj = Instantiate(RoadMgr.Instance.addSpeedGo, this.transform);
                            addSpeedObj.transform.localScale = Vector3.one;
                            addSpeedObj.transform.localEulerAngles = Vector3.zero;
                            // Speed buffs are spaced 1 apart: 0, 1, 2.
                            addSpeedObj.transform.localPosition = Vector3.forward * 1f * i;
                            addSpeedObj.SetActive(true);
                        }
                        break;
                    default:
                        break;
                }
            }
            //横向
            if (_roadItem._roadType == RoadType.Right)
            {
                switch (_buffType)
                {
                    //添加金币
                    case BuffType.Coin:
                        for (int i = 0; i < _buffNumber; i++)
                        {
                            GameObject goldObj = Instantiate(RoadMgr.Instance.goldGo, this.transform);
                            goldObj.transform.localScale = Vector3.one;
                            // The 90° turn about y matches the model rotation applied to Right
                            // pieces below.
                            goldObj.transform.localEulerAngles = Vector3.up * 90f;
                            // Spacing matches the Forward case but runs along local x.
                            goldObj.transform.localPosition = Vector3.right * 0.8f * i;
                            goldObj.SetActive(true);
                        }
                        break;
                    //添加减速Buff
                    case BuffType.CutSpeed:
                        for (int i = 0; i < _buffNumber; i++)
                        {
                            GameObject cutSpeedObj = Instantiate(RoadMgr.Instance.cutSpeedGo, this.transform);
                            cutSpeedObj.transform.localScale = Vector3.one;
                            cutSpeedObj.transform.localEulerAngles = Vector3.up * 90f;
                            cutSpeedObj.transform.localPosition = Vector3.right * 3.5f * i;
                            cutSpeedObj.SetActive(true);
                        }
                        break;
                    //添加加速Buff
                    case BuffType.AddSpeed:
                        for (int i = 0; i < _buffNumber; i++)
                        {
                            GameObject addSpeedObj = Instantiate(RoadMgr.Instance.addSpeedGo, this.transform);
                            addSpeedObj.transform.localScale = Vector3.one;
                            addSpeedObj.transform.localEulerAngles = Vector3.up * 90f;
                            addSpeedObj.transform.localPosition = Vector3.right * 1f * i;
                            addSpeedObj.SetActive(true);
                        }
                        break;
                    default:
                        break;
                }
            }
            
        }

        // With five boards, only boardIndex 4 gets an active turn trigger.
        turnTriggerGo.SetActive(boardIndex == _roadUnitInfo.Count - 1);
        pillarGo.SetActive(isOpenPillar);
        // Any type other than Forward is tagged and rotated as a Right piece.
        turnTriggerGo.transform.tag = _roadItem._roadType == RoadType.Forward ? "f_road" : "r_road";
        modelGo.transform.localEulerAngles = _roadItem._roadType == RoadType.Forward ? Vector3.zero : Vector3.up * 90f;
    }
}
