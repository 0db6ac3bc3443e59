/*
 * Fills the results board after a race. Five rows are created once and reused. On each enable,
 * ShowItemInfo waits 0.1 seconds, then reveals one row per finisher in rank order, up to five, one
 * every 0.1 seconds. Each row's award depends on place and level, and the player's award is also
 * added to their coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankGroup : MonoBehaviour
{
    [Header("排名显示")]
    public GameObject rankItemGo;
    [Header("差异色")]
    public Color _differentColor;
    private List<RankItem> _itemList;

    void OnEnable()
    {
        CreateRankItem();
        StartCoroutine(ShowItemInfo());
    }

    void OnDisable()
    {
        // Rows are hidden, not destroyed, so the next enable reuses them.
        if (_itemList != null)
        {
            for (int i = 0; i < _itemList.Count; i++)
            {
                _itemList[i].gameObject.SetActive(false);
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void CreateRankItem()
    {
        // Rows are built only on the first enable.
        if (_itemList != null)
        {
            return;
        }
        _itemList = new List<RankItem>();
        for (int i = 0; i < 5; i++)
        {
            GameObject _go = Instantiate(rankItemGo, transform);
            _go.transform.localScale = Vector3.one;
            _go.transform.localEulerAngles = Vector3.zero;
            _go.SetActive(false);
            _itemList.Add(_go.GetComponent<RankItem>());
        }
    }

    IEnumerator ShowItemInfo()
    {
        yield return new WaitForSeconds(0.1f);

        int passPlayerNum = GameMgr.Instance.CurRank;
        // The row count is the finisher count, capped at five rows.
        passPlayerNum = Mathf.Min(passPlayerNum, _itemList.Count);
        List<RankDetail> detailList = GameMgr.Instance._rankDetailList;
        int awardGold = 0;
        int curLevel = SceneControl.Instance.CurLevel;
        int curCoin = SceneControl.Instance.PlayCoin;
        for (int i = 0; i < passPlayerNum; i++)
        {
            RankDetail rd = null;
            // Finds the racer whose endRank matches this row. If several match, the last one wins.
            for (int a = 0; a < detailList.Count; a++)
            {
                if (detailList[a].endRank == i + 1)
                {
                    rd = detailList[a];
                }
            }
            // Awards by place at level 3: first gets 3*5*10 = 150, second 75, third 30, and the
            // rest 15.
            if (i == 0)
            {
                awardGold = curLevel * 5 * 10;
            }
            else if (i == 1)
            {
                awardGold = curLevel * 5 * 5;
            }
            else if (i == 2)
            {
                awardGold = curLevel * 5 * 2;
            }
            else
            {
                awardGold = curLevel * 5;
            }
            if (rd._type == PlayerType.Player)
            {
                // Only the player's award is added to the coin total.
                SceneControl.Instance.AddCoin(awardGold);
            }
            RankItem item = _itemList[i];
            // Player rows and AI rows swap the base and highlight colours.
            item.loadImage.color = rd._type == PlayerType.Player ? Color.white : _differentColor;
            item.rankImage.color = rd._type == PlayerType.Player ? Color.yellow : Color.cyan;

            item.nameText.text = rd.name;
            item.nameText.color = rd._type != PlayerType.Player ? Color.white : _differentColor;
            item.rankText.text = rd.endRank + "";
            item.awardGoldText.color = rd._type != PlayerType.Player ? Color.white : _differentColor;
            // The player's shown total adds the race coin count read before the loop. AI totals
            // add a random 0 to 9 times the level.
            item.awardGoldText.text = rd._type == PlayerType.Player ? (awardGold + curCoin) + "" : (awardGold + Random.Range(0, 10) * curLevel) + "";

            item.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.1f);
        }
        if (passPlayerNum < _itemList.Count)
        {
            // Rows left unused when fewer than five racers finished are hidden.
            for (int i = passPlayerNum; i < _itemList.Count; i++)
            {
                _itemList[i].gameObject.SetActive(false);
            }
        }
    }
}
