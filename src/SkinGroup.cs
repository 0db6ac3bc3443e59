/*
 * Builds the skin selection grid once from SkinMgr. Each item gets its one-based skin index and
 * unlock type, plus a back-reference to this group. The group highlights the current skin and
 * rate-limits the "not enough gold" popup. Skin indices are one-based and the item list is
 * zero-based, so callers pass index - 1 to SelectItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 皮肤组件
/// </summary>
public class SkinGroup : MonoBehaviour {

    [Header("位置皮肤icon")]
    public Sprite unkownSprite;
    [Header("item预设")]
    public GameObject itemPrefab;
    [Header("金币不足提示")]
    public GameObject goldTitleGo;
    [Header("生成位置")]
    public Transform createPos;

    public List<SkinItem> skinItems;

    private bool isCreate;

    /// <summary>
    /// Countdown in seconds; a gold popup may only spawn once it drops below zero.
    /// </summary>
    private float titleTimer = 1;

    void Start () {
        // The isCreate guard ensures items are generated only once per group.
        if (isCreate)
        {
            return;
        }

        GenerateSkinItem();
        // Example: current skin 3 highlights list entry 2.
        SelectItem(SkinMgr.Instance.CurSkinIndex - 1);
    }

    void OnEnable()
    {
        if (skinItems != null)
        {
            SelectItem(SkinMgr.Instance.CurSkinIndex - 1);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The timer keeps falling every frame. Below -10 it drops by an extra 5, so it only grows
        // more negative and never blocks the popup.
        if (titleTimer < -10)
        {
            titleTimer -= 5;
        }
        titleTimer -= Time.deltaTime;
	}

    /// <summary>
    /// 选中item
    /// </summary>
    /// <param name="index"></param>
    public void SelectItem(int index)
    {
        // Exactly the matching entry is highlighted. An index outside the list clears every
        // highlight.
        for (int i = 0; i < skinItems.Count; i++)
        {
            if (index == i)
            {
                skinItems[i].selectGo.SetActive(true);
            }
            else
            {
                skinItems[i].selectGo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 生成item
    /// </summary>
    public void GenerateSkinItem()
    {
        int num = SkinMgr.Instance.GetSkinNum();
        // Item i shows skin i + 1, since skin numbers start at one.
        for (int i = 0; i < num; i++)//第一个是默认皮肤
        {
            GameObject go = Instantiate(itemPrefab);
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            SkinItem item = go.GetComponent<SkinItem>();

            SkinItemInfo info = SkinMgr.Instance.GetSkinItemInfo(i + 1);//第一个是默认皮肤
            item.index = info.index;
            item._type = info.getType;
            // Must be set before Refresh, which reads skinGroup.unkownSprite for unowned skins.
            item.skinGroup = this;
            item.Refresh();

            skinItems.Add(item);
        }
        isCreate = true;
    }

    /// <summary>
    /// 金币不足提示
    /// </summary>
    public void CreateGoldTitle()
    {
        // Resetting the timer to 1 below means the popup appears at most once per second.
        if (titleTimer >= 0)
        {
            return;
        }
        GameObject tipGo = Instantiate(goldTitleGo,createPos);
        tipGo.transform.localPosition = Vector3.zero;
        tipGo.transform.localScale = Vector3.one;
        tipGo.transform.localEulerAngles = Vector3.zero;
        tipGo.SetActive(true);
        titleTimer = 1;
    }
}
