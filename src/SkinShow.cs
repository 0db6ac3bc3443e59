/*
 * Skin reveal display. Each time it is enabled it turns the light and effect off and restores
 * originalMat on both boards. It also subscribes to ActionSystem.OnShowEnd so that event hides
 * skinShowGo. LightingUp looks up the skin for the current level. When a name comes back it puts
 * that skin's material on both boards and grants the skin through SkinMgr. It then lights up,
 * raises OnLightingUp, shows the effect and plays the pass-level sound. ShowGetButton only raises
 * OnGetShow.
 */
using UnityEngine;

public class SkinShow : MonoBehaviour
{
    /// <summary>
    /// 内侧板子
    /// </summary>
    public Transform model_in_side;
    /// <summary>外侧板子</summary>
    public Transform model_out_side;

    /// <summary>
    /// 闪烁的灯光
    /// </summary>
    public GameObject lightGo;
    /// <summary>
    /// 板子原来的材质
    /// </summary>
    public Material originalMat;

    public GameObject effectGo;
    public GameObject skinShowGo;

    private void OnEnable()
    {
        lightGo.SetActive(false);
        effectGo.SetActive(false);
        // When originalMat is unset the boards keep whatever material they last had.
        if (originalMat != null)
        {
            model_in_side.GetComponent<MeshRenderer>().material = originalMat;
            model_out_side.GetComponent<MeshRenderer>().material = originalMat;
        }

        // Paired with the removal in OnDisable so repeated enables keep one subscription at a
        // time.
        ActionSystem.Instance.OnShowEnd += EndSetActiveSelf;
    }

    private void OnDisable()
    {
        ActionSystem.Instance.OnShowEnd -= EndSetActiveSelf;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void EndSetActiveSelf()
    {
        skinShowGo.SetActive(false);
    }
    /// <summary>
    /// 点亮皮肤
    /// </summary>
    void LightingUp()
    {
        // The initial 1 is overwritten by the out argument.
        int dSkinID = 1;
        int new_level = SceneControl.Instance.CurLevel;
        string skinName = Launch.Instance._skinConfig.ReturnSkinName(new_level, out dSkinID);
        if (skinName != null)
        {
            // The dictionary indexer throws KeyNotFoundException if the skin name has no material.
            Material mat = Launch.Instance._skinMaterialCongfig._dicSkin[skinName];
            model_in_side.GetComponent<MeshRenderer>().material = mat;
            model_out_side.GetComponent<MeshRenderer>().material = mat;
            SkinMgr.Instance.AddSkin(dSkinID);
        }

        // Light, effect and sound run even when no skin name was found.
        lightGo.SetActive(true);
        //特效更换
        ActionSystem.Instance.OnLightingUp?.Invoke();
        effectGo.SetActive(true);
        SoundSys.Instance.PlaySoundByType(SoundType.PassLevelSkin);
    }

    /// <summary>
    /// 显示收集按钮
    /// </summary>
    void ShowGetButton()
    {
        Debug.LogError("显示收集按钮..........");
        ActionSystem.Instance.OnGetShow?.Invoke();
    }
}
