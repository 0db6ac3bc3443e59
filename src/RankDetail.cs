/*
 * Holds ranking data for each racer: it counts road tiles passed by alternating tile type, and it
 * records the finishing place when the end trigger is entered.
 */
using UnityEngine;

/// <summary>
/// 排行榜数据
/// </summary>
public class RankDetail : MonoBehaviour
{
    /// <summary>
    /// 玩家类型
    /// </summary>
    public PlayerType _type;

    /// <summary>
    /// 当前道路索引位置
    /// </summary>
    public int _curRoadIndex = 0;

    /// <summary>
    /// 是否存活
    /// </summary>
    public bool isAlive = true;

    public string name = string.Empty;

    public int _rankNum = 1;

    public int endRank = 8;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerExit(Collider info)
    {
        // Only alternating exits count: from 0, leaving f_road gives 1, leaving another f_road
        // keeps 1, and leaving r_road then gives 2.
        if (info.tag == "f_road" && _curRoadIndex % 2 == 0)
        {
            _curRoadIndex++;
        }

        if (info.tag == "r_road" && _curRoadIndex % 2 != 0)
        {
            _curRoadIndex++;
        }
    }


    private void OnTriggerEnter(Collider info)
    {
        if (info.tag == "end")
        {
            GameMgr.Instance.AddRank();
            endRank = GameMgr.Instance.CurRank;
        }
    }
}
