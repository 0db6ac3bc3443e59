/*
 * Holds the UI parts of one results row. RankGroup.ShowItemInfo sets its colours, name, rank and
 * award text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    [Header("底条")]
    public Image loadImage;
    [Header("排名圈圈")]
    public Image rankImage;
    [Header("名次")]
    public Text rankText;
    [Header("玩家名字")]
    public Text nameText;
    [Header("奖励金币")]
    public Text awardGoldText;

    void Start()
    {
    }

    void Update()
    {
    }

    public void GenerateData()
    {

    }
}
