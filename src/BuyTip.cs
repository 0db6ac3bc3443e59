/*
 * Shows the sprite carried by a NewUITip's parameters: while enabled it listens to the tip's
 * onParamChange, copies each non-null Params' sprite into skinImage, and the cancel button hides
 * the tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyTip : MonoBehaviour
{

    [Header("皮肤图片")]
    public Image skinImage;

    NewUITip tip;

    /// <summary>
    /// Awake caches tip, and Unity runs Awake before the first OnEnable, so the subscription has a
    /// target.
    /// </summary>
    private void OnEnable()
    {
        tip.onParamChange += this.cb_updateParam;
    }
    private void OnDisable()
    {
        tip.onParamChange -= this.cb_updateParam;
    }

    private void Awake()
    {
        tip = GetComponent<NewUITip>();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void cb_updateParam(Params.Params param)
    {
        if (param != null)
        {
            skinImage.sprite = param.GetSprite();
             
            Debug.LogError("GetSprite.name == " + param.GetSprite().name);
        }
    }

    /// <summary>
    /// 取消购买皮肤
    /// </summary>
    public void Btn_OnCancelClick()
    {
        tip.Hide();
    }
}
