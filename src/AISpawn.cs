/*
 * Spawns the AI racers as children of this object at preset points and registers them, after the
 * player, in GameMgr's rank list. CreateAIPlayer is a coroutine: it clears the name IDs and the
 * rank list, adds the player's RankDetail and name label, asks RoadMgr how many AIs to make and
 * picks that many spawn points. It then creates one AI every 0.2 seconds, each with a random name
 * not yet used in the round. ReStart runs on SceneControl's OnResert and destroys those children
 * so the next round starts empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI生成
/// </summary>
public class AISpawn : MonoBehaviour
{
    /// <summary>
    /// The counts 4 and 7 also read indices 8 and 9 or 10 and 11, so the array needs at least 12
    /// entries when either count occurs.
    /// </summary>
    [Header("生成位置")] public Transform[] AICreatePos;

    [Header("AI预置")] public GameObject player_AI;

    public static AISpawn Instance;
    /// <summary>
    /// IDs already given out in the current spawn round. It is cleared at the start of each round,
    /// so names are unique within a round only.
    /// </summary>
    private List<int> nameIDList;

    /// <summary>
    /// The range limits only the Inspector, because CreateAIPlayer overwrites the value with
    /// RoadMgr's number.
    /// </summary>
    [Header("生成个数")] [Range(3, 8)] public int AINum = 4; //这个会根据场景赋值做个随机AI生成数


    void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        SceneControl.Instance.OnResert += ReStart;
    }

    private void OnDisable()
    {
        SceneControl.Instance.OnResert -= ReStart;
    }

    private void ReStart()
    {
        // With no children there is nothing to destroy, and the rank list is left as it is.
        // CreateAIPlayer clears it anyway.
        if (transform.childCount == 0)
        {
            return;
        }

        GameMgr.Instance._rankDetailList.Clear();

        // Every child is destroyed, not only AIs, so nothing else should be parented under this
        // object.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 生成AI
    /// </summary>
    /// <returns></returns>
    public IEnumerator CreateAIPlayer()
    {
        if (nameIDList == null)
        {
            nameIDList = new List<int>();
        }
        else
        {
            nameIDList.Clear();
        }

        if (GameMgr.Instance._rankDetailList != null)
        {
            GameMgr.Instance._rankDetailList.Clear();
        }
        else
        {
            GameMgr.Instance._rankDetailList = new List<RankDetail>();
        }

        //生成玩家的信息
        GameMgr.Instance._rankDetailList.Add(Player.Instance.GetComponent<RankDetail>());
        //生成玩家自己名字

        PlayWindow.Instance.CreateNameText(Player.Instance.transform);

        AINum = RoadMgr.Instance.ReturnAINumber();

        List<Vector3> curList = new List<Vector3>();

        // Example: 4 takes points 0, 1, 8 and 9; 7 takes points 0 to 4, 10 and 11; any other count
        // takes points 0 to count-1.
        if (AINum == 4)
        {
            for (int i = 0; i < AINum - 2; i++)
            {
                curList.Add(AICreatePos[i].localPosition);
            }

            curList.Add(AICreatePos[8].localPosition);

            curList.Add(AICreatePos[9].localPosition);
        }
        else if (AINum == 7)
        {
            for (int i = 0; i < AINum - 2; i++)
            {
                curList.Add(AICreatePos[i].localPosition);
            }

            curList.Add(AICreatePos[10].localPosition);

            curList.Add(AICreatePos[11].localPosition);
        }
        else
        {
            for (int i = 0; i < AINum; i++)
            {
                curList.Add(AICreatePos[i].localPosition);
            }
        }

        for (int i = 0; i < curList.Count; i++)
        {
            GameObject go = Instantiate(player_AI, transform);
            // Each point's localPosition is reused as a local position under this object, so the
            // points are read in their own parent's frame.
            go.transform.localPosition = curList[i];
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;
            go.SetActive(true);
            RankDetail detail = go.GetComponent<RankDetail>();
            detail._type = PlayerType.AI;
            // Setting name on the component renames the AI's GameObject.
            detail.name = RandomAIName();

            GameMgr.Instance._rankDetailList.Add(detail);
            PlayWindow.Instance.CreateNameText(go.transform);

            // The AIs appear 0.2 seconds apart. A caller that yields on this coroutine waits about
            // 0.2 × count + 1 seconds.
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(1);
    }


    /// <summary>
    /// Draws a name from Launch's AINameConfig, using a 1-based ID that is unique in this round.
    /// </summary>
    string RandomAIName()
    {
        AINameConfig _AINameConfig = Launch.Instance._AINameConfig;
        int count = _AINameConfig.ReturnNameNumber();
        return _AINameConfig.ReturnName(RecursionIndex(count));
    }

    int RecursionIndex(int count)
    {
        // Integer Random.Range excludes its upper bound, so a is in 1..count. On a collision the
        // method recurses for a fresh draw, so count must be larger than the number of IDs already
        // taken.
        int a = Random.Range(1, count + 1);
        for (int i = 0; i < nameIDList.Count; i++)
        {
            if (a == nameIDList[i])
            {
                return RecursionIndex(count);
            }
        }

        nameIDList.Add(a);
        return a;
    }
}
