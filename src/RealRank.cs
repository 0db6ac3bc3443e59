/*
 * Shows a live ranking during a race, rebuilt every frame from GameMgr's racer list. Rows are
 * created once, on the first enable. Rows 0 to 2 show the racers ranked 1 to 3. Row 3 shows the
 * player and is hidden again when the player is already in the top three.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RealRank : MonoBehaviour
{
    public GameObject realItem;
    private List<RealItem> _itemList;
    void OnEnable()
    {
        GenerateItem();
    }

    void Start()
    {
    }

    void Update()
    {
        ShowItemInfo();
    }

    void GenerateItem()
    {
        if (_itemList != null)
        {
            return;
        }
        _itemList = new List<RealItem>();
        // Four rows: the top three plus a fourth slot for the player's own standing.
        for (int i = 0; i < 4; i++)
        {
            GameObject _go = Instantiate(realItem, transform);
            _go.transform.localScale = Vector3.one;
            _go.transform.localEulerAngles = Vector3.zero;
            _go.SetActive(false);
            _itemList.Add(_go.GetComponent<RealItem>());
        }
    }
    void ShowItemInfo()

    {
        List<RankDetail> _rankList = GameMgr.Instance._rankDetailList;
        // Nothing is drawn until racer data exists.
        if (_rankList == null || _rankList.Count == 0)
        {
            return;
        }
        // The number of rows used is the racer count, capped at four.
        int rankCount = 0;
        if (_rankList.Count <= _itemList.Count)
        {
            rankCount = _rankList.Count;
        }
        else
        {
            rankCount = _itemList.Count;
        }
        for (int i = 0; i < rankCount; i++)
        {
            for (int j = 0; j < _rankList.Count; j++)
            {
                // Rows 0 to 2 match by rank number. Row 3 matches the player's entry.
                if (i < 3 ? _rankList[j]._rankNum == i + 1 : _rankList[j]._type == PlayerType.Player)
                {
                    // The player's row gets a white background with highlighted text; AI rows are
                    // the reverse.
                    _itemList[i]._loadImage.color = _rankList[j]._type == PlayerType.Player ? Color.white : _itemList[i]._differentColor;
                    _itemList[i]._infoText.color = _rankList[j]._type != PlayerType.Player ? Color.white : _itemList[i]._differentColor;
                    _itemList[i]._infoText.text = _rankList[j]._rankNum + "、" + _rankList[j].name;
                    _itemList[i].gameObject.SetActive(true);
                }
            }
        }
        for (int j = 0; j < _rankList.Count; j++)
        {
            // Example: with the player at rank 2, the fourth row would show them twice, so it is
            // hidden.
            if (_rankList[j]._type == PlayerType.Player && _rankList[j]._rankNum < 4)
            {
                _itemList[3].gameObject.SetActive(false);
            }
        }
        // With fewer than four racers, the extra rows stay hidden.
        for (int i = rankCount; i < _itemList.Count; i++)
        {
            _itemList[i].gameObject.SetActive(false);
        }
    }
}
