/*
 * Builds one road section from its RoadItemInfo list on first enable. For each entry it
 * instantiates a RoadItem, passes it that entry's settings, and places it after the boards of the
 * entries before it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadClip : MonoBehaviour
{
    [Header("分段道路预置")]
    public GameObject roadItemGo;

    public List<RoadItemInfo> _roadItemInfo;

    private List<RoadItem> roadItemList;

    private void OnEnable()
    {
        GenerateRoadItem();
    }

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
        }
    }

    /// <summary>
    /// 生成道路
    /// </summary>
    private void GenerateRoadItem()
    {
        // Keeps a re-enable from building the road twice.
        if (roadItemList != null)
        {
            return;
        }

        // Centers the section on x by the first entry's crossNumber: 2 gives x -1.25 and 3 gives
        // -2.5. The list needs at least one entry.
        this.transform.localPosition = new Vector3(-(_roadItemInfo[0].crossNumber - 1) * 1.25f, 0, -5);

        roadItemList = new List<RoadItem>();

        for (int i = 0; i < _roadItemInfo.Count; i++)
        {
            var go = GameObject.Instantiate(roadItemGo, this.transform);
            go.transform.localScale = Vector3.one;

            go.transform.localPosition = ResetRoadItemPos(_roadItemInfo[i].index);

            var road = go.GetComponent<RoadItem>();

            road._roadClip = this;

            road._roadUnitInfo = _roadItemInfo[i]._roadUnitInfo;


            road._boardNum = _roadItemInfo[i]._boardNumber;
            road._crossNum = _roadItemInfo[i].crossNumber;
            road._roadType = _roadItemInfo[i]._roadType;
            road.index = _roadItemInfo[i].index;

            road.GenerateRoadUnit();




            go.SetActive(true);

            roadItemList.Add(road);
        }
    }

    /// <summary>
    /// 重置道路位置
    /// </summary>
    /// <param name="index"></param>
    private Vector3 ResetRoadItemPos(int index)
    {
        // Sums the first index entries by list position, not by their index field. Each Forward
        // entry adds 5 per board along z and each Right entry adds 5 per board along x. With
        // Forward 3 then Right 2, index 2 gives (10, 0, 15).
        Vector3 pos = Vector3.zero;

        for (int i = 0; i < index; i++)
        {
            if (_roadItemInfo[i]._roadType == RoadType.Forward)
            {
                pos += _roadItemInfo[i]._boardNumber * Vector3.forward * 5f;
            }
            if (_roadItemInfo[i]._roadType == RoadType.Right)
            {
                pos += _roadItemInfo[i]._boardNumber * Vector3.right * 5f;
            }
        }

        return pos;
    }
}
