/*
 * Inspector-editable road layout settings: RoadItemInfo describes one road piece and its board
 * units, and BoardInfo describes one board and its buff.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RoadItemInfo
{
    [Header("道路索引")]
    public int index;

    [Header("道路类型")]
    public RoadType _roadType = new RoadType();

    [Header("板子数量")]
    public int _boardNumber;

    public List<RoadUnitInfo> _roadUnitInfo;


    /// <summary>
    /// RoadClip uses the first entry's value to center the section on x.
    /// </summary>
    [Header("并排数量 >=2")]
    public int crossNumber = 2;
}

[System.Serializable]
public class BoardInfo
{
    [Header("Board类型")]
    public BoardType _boardType;

    [Header("是否有Buff")]
    public bool isHave;

    [Header("Buff类型")]
    public BuffType _buffType;

    [Header("buff数量（金币和加速才有多个）")]
    public int _buffNumber;

    [Header("是否开启柱子")]
    public bool isOpenPillar;
}
