/*
 * Keeps material assets in a ScriptableObject that Deserialize indexes by object name, skipping
 * empty slots, so GetSkinMaterial can fetch one by name.
 */
using System.Collections.Generic;
using UnityEngine;

//模糊皮肤配置表
public class SkinDimMaterialConfig : ScriptableObject
{
    [Header("模糊皮肤材质")]
    public List<Material> materialSkinList;
    public Dictionary<string, Material> _dicSkin;

    public void Deserialize() //读取回数据
    {
        _dicSkin = new Dictionary<string, Material>();
        if (materialSkinList != null)
            foreach (var item in materialSkinList)
            {
                if (!item) continue;
                _dicSkin[item.name] = item;
            }
    }

    public Material GetSkinMaterial(string name)
    {
        Material result = null;
        _dicSkin.TryGetValue(name, out result);
        // An unknown name logs an error and returns null; the map stays null until Deserialize
        // runs, so that call must come first.
        if (!result)
        {
            Debugger.LogError("Cannot find material with name : " + name);
            return null;
        }
        return result;
    }
}
