/*
 * Builds one road segment by instantiating board prefabs as children of this object. For each row
 * along the road and each side-by-side column, it picks the prefab in boardList whose RoadUnit
 * board type matches the configured board info. It places that prefab on a grid and passes the new
 * RoadUnit this item, the row data and its row index, then calls InitData and activates it.
 * Forward roads extend along local z, while Right roads extend along local x.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadItem : MonoBehaviour
{
    [Header("板子预置")]
    public List<GameObject> boardList;
    [Header("开始")]
    public GameObject startGo;
    [Header("道路索引")]
    public int index;
    [Header("道路类型")]
    public RoadType _roadType;
    [Header("并排板子数量")]
    public int _crossNum;
    [Header("伸长方向板子数量")]
    public int _boardNum;
    public List<RoadUnitInfo> _roadUnitInfo;
    [HideInInspector]
    public RoadClip _roadClip;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 生成道路单元
    public void GenerateRoadUnit()
    {
        // Only the first road gets the start object, centred across the columns: with 3 columns, x
        // = (3 - 1) * 1.25 = 2.5, the midpoint of columns at 0, 2.5 and 5.
        if (index == 0)
        {
            GameObject go = GameObject.Instantiate(startGo, transform);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // 设置位置
            go.transform.localPosition = new Vector3((_crossNum - 1) * 1.25f, 0, 10f);
        }
        // Holds the prefab chosen for the current cell; the match loop does not break, so the last
        // matching entry in boardList wins when several share a board type.
        GameObject boardGo = null;
        // 直道
        if (_roadType == RoadType.Forward)
        {
            // Each row io reads _roadUnitInfo[io] and each column j reads its _boardInfo[j], so
            // the configured data must cover _boardNum rows and _crossNum columns.
            for (int io = 0; io < _boardNum; io++)
            {

                for (int j = 0; j < _crossNum; j++)
                {
                    for (int jj = 0; jj < boardList.Count; jj++)
                    {
                        if (boardList[jj].GetComponent<RoadUnit>()._boardType == _roadUnitInfo[io]._boardInfo[j]._boardType)
                        {

                            boardGo = boardList[jj];
                        }
                    }
                    GameObject go = GameObject.Instantiate(boardGo, transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localEulerAngles = Vector3.zero;
                    // 设置位置
                    go.transform.localPosition = new Vector3(j * 2.5f, 0f, io * 5f);
                    RoadUnit roadUnit = go.GetComponent<RoadUnit>();
                    roadUnit._roadItem = this;
                    roadUnit._roadUnitInfo = _roadUnitInfo;
                    roadUnit.boardIndex = io;
                    if (_roadUnitInfo[io]._boardInfo.Count >= _crossNum)
                    {
                        roadUnit._boardInfo = _roadUnitInfo[io]._boardInfo[j];
                    }
                    // All fields are assigned before InitData, and the object is activated only
                    // afterwards.
                    roadUnit.InitData();
                    go.SetActive(true);
                }
            }
        }

        // Prefab selection and unit setup match the straight case; only the placement differs.
        if (_roadType == RoadType.Right)
        {
            for (int io = 0; io < _boardNum; io++)
            {
                for (int j = 0; j < _crossNum; j++)
                {
                    for (int jj = 0; jj < boardList.Count; jj++)
                    {
                        if (boardList[jj].GetComponent<RoadUnit>()._boardType == _roadUnitInfo[io]._boardInfo[j]._boardType)
                        {
                            boardGo = boardList[jj];
                        }
                    }
                    GameObject go = GameObject.Instantiate(boardGo, transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localEulerAngles = Vector3.zero;
                    // 设置位置
                    go.transform.localPosition = new Vector3(io * 5f + 1.25f, 0f, j * 2.5f - 1.25f);
                    RoadUnit roadUnit = go.GetComponent<RoadUnit>();
                    roadUnit._roadItem = this;
                    roadUnit._roadUnitInfo = _roadUnitInfo;
                    roadUnit.boardIndex = io;
                    if (_roadUnitInfo[io]._boardInfo.Count >= _crossNum)
                    {
                        roadUnit._boardInfo = _roadUnitInfo[io]._boardInfo[j];
                    }
                    roadUnit.InitData();
                    go.SetActive(true);
                }
            }
        }
    }
}
