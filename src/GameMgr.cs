/*
 * Keeps the racers' standing order and a pass counter for the current race. SceneControl's start
 * event resets the counter and turns ranking on. From then on, Update re-sorts the RankDetail list
 * every frame and writes each entry's 1-based position into its _rankNum. AddRank counts up,
 * AllPassLevel reports when the count equals the list size, and SetShowStandState toggles the
 * stand object.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMgr : MonoBehaviour
{
    public static GameMgr Instance;
    [Header("展示台")]
    public GameObject showGo;

    public List<RankDetail> _rankDetailList;

    private int _curRank = 0;
    public int CurRank { get { return _curRank; } }

    public bool isUpdateRank = false;

    /// <summary>
    /// The handler is attached here and removed in OnDisable, so it is attached only while the
    /// component is enabled; reading SceneControl.Instance creates that singleton if it does not
    /// exist yet.
    /// </summary>
    private void OnEnable()
    {
        SceneControl.Instance.OnStartGame += StartGame;
    }

    private void OnDisable()
    {
        SceneControl.Instance.OnStartGame -= StartGame;
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
        RankSort();
    }

    private void StartGame()
    {
        _curRank = 0;
        isUpdateRank = true;
    }

    public void AddRank()
    {
        _curRank++;
    }

    public bool AllPassLevel()
    {
        return _curRank == _rankDetailList.Count;
    }

    //线段排序
    public void RankSort()
    {
        // The pairwise swaps order entries by _curRoadIndex, highest first; on a tie, the larger z
        // comes first when the index is even and the larger x when it is odd. Example: indices 2,
        // 5, 5, where the two fives have x 1 and x 4, end as the x 4 five, the x 1 five, then the
        // two, ranked 1, 2, 3.
        if (_rankDetailList == null || !isUpdateRank) return;

        for (int i = 0; i < _rankDetailList.Count; i++)
        {
            for (int j = i + 1; j < _rankDetailList.Count; j++)
            {
                if (_rankDetailList[j]._curRoadIndex > _rankDetailList[i]._curRoadIndex)
                {
                    RankDetail temp = _rankDetailList[i];
                    _rankDetailList[i] = _rankDetailList[j];
                    _rankDetailList[j] = temp;
                }
                else if (_rankDetailList[j]._curRoadIndex == _rankDetailList[i]._curRoadIndex)
                {
                    if (_rankDetailList[j]._curRoadIndex % 2 == 0
                        && _rankDetailList[j].transform.position.z > _rankDetailList[i].transform.position.z)
                    {
                        RankDetail temp = _rankDetailList[i];
                        _rankDetailList[i] = _rankDetailList[j];
                        _rankDetailList[j] = temp;
                    }

                    if (_rankDetailList[j]._curRoadIndex % 2 != 0
                        && _rankDetailList[j].transform.position.x > _rankDetailList[i].transform.position.x)
                    {
                        RankDetail temp = _rankDetailList[i];
                        _rankDetailList[i] = _rankDetailList[j];
                        _rankDetailList[j] = temp;
                    }
                }
            }
        }
        for (int i = 0; i < _rankDetailList.Count; i++)
        {
            _rankDetailList[i]._rankNum = i + 1;
        }
    }

    public void SetShowStandState(bool isTrue)
    {
        showGo.SetActive(isTrue);
    }
}
