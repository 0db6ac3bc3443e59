/*
 * Represents one skin button in SkinGroup. Refresh shows the skin icon, or the unknown sprite if
 * not owned, with its price or level-unlock hint. A click equips an owned skin. For an unowned
 * gold skin, the click charges through ExpendMgr and buys the skin on success, or asks the group
 * for a gold popup on failure.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤item
/// </summary>
public class SkinItem : MonoBehaviour
{
    /// <summary>
    /// Unlock type copied from SkinItemInfo by SkinGroup.
    /// </summary>
    public GetSkinType _type;
	[Header("皮肤icon")]
	public Image skinIcon;
	[Header("选中图片")]
	public GameObject selectGo;
	[Header("金币")]
	public GameObject goldGo;
    [Header("价格price")]
    public Text price;
    [Header("通关获得")]
    public GameObject titleText;
    [Header("蒙版")]
    public GameObject maskGo;

	/// <summary>
	/// One-based skin number used with every SkinMgr call.
	/// </summary>
	public int index;
	[HideInInspector]
	public SkinGroup skinGroup;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// 选中皮肤按钮事件
	/// </summary>
	public void Btn_OnSelectSkinClick()
	{
		SkinItemInfo info = SkinMgr.Instance.GetSkinItemInfo(index);
		if (SkinMgr.Instance.IsOwnSkin(index))//如果已经购买的，就直接选中
		{
			SkinMgr.Instance.SwitchSkin(index);
			skinGroup.SelectItem(index - 1);//第一个是默认皮肤
			Refresh();
		}
		else
		{
			// Skins unlocked by level or ad cannot be bought here, so the click does nothing.
			if (_type != GetSkinType.Gold)//不是钱购买的直接返回
			{
				return;
			}

			int price = info.price;
			if (info.getType == GetSkinType.Gold)
			{
				//花费消耗
				ExpendMgr.Instance.Buy(price, isSuccess =>
				{
					if (isSuccess)
					{
						Debug.LogError("购买成功...........");
						SkinMgr.Instance.BuySkin(index);
						SkinMgr.Instance.SwitchSkin(index);
						skinGroup.SelectItem(index - 1);
						goldGo.SetActive(false);
						maskGo.SetActive(false);
						UIMgr.Instance.ShowTip(UITipId.BuyTip,
							Params.Factory.Create(Launch.Instance._skinImageConfig.GetSkinIcon(info.iconName)));
						MainWindow.Instance.Refresh();
						Refresh();
					}
					else
					{
						Debug.LogError("金币不足..........");
						skinGroup.CreateGoldTitle();
					}
				});
			}
		}
	}

	public void Refresh()
	{
		bool isOwn = SkinMgr.Instance.IsOwnSkin(index);
		// The price badge appears only for unowned gold skins, and the level hint only for unowned
		// level-up skins.
		goldGo.SetActive(!isOwn && _type == GetSkinType.Gold);
		maskGo.SetActive(!isOwn);
        titleText.SetActive(!isOwn && _type == GetSkinType.LevelUp);
        SkinItemInfo info = SkinMgr.Instance.GetSkinItemInfo(index);
		skinIcon.sprite = isOwn ? Launch.Instance._skinImageConfig.GetSkinIcon(info.iconName) : skinGroup.unkownSprite;
		price.text = info.price.ToString();
		// Example: levelNumber 15 shows "第15关领取".
		titleText.GetComponent<Text>().text = "第" + info.levelNumber + "关领取";
	}
}
