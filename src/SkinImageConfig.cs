/*
 * Keeps skin icon sprites in a ScriptableObject that Deserialize indexes by object name, so
 * GetSkinIcon can fetch one by name.
 */
using System.Collections.Generic;
using UnityEngine;

//皮肤图片配置表
public class SkinImageConfig : ScriptableObject
{
    [Header("图片资源")]
    public List<Sprite> listSkinImage;
    public Dictionary<string, Sprite> _dicSkin;

    public void Deserialize() //读取回数据
    {
        // The map is null until this runs, so it must precede GetSkinIcon; a later sprite with the
        // same name replaces an earlier one.
        _dicSkin = new Dictionary<string, Sprite>();
        if (listSkinImage != null)
            foreach (var item in listSkinImage)
            {
                if (!item) continue;
                _dicSkin[item.name] = item;
            }
    }

    public Sprite GetSkinIcon(string name)
    {
        Sprite result = null;
        _dicSkin.TryGetValue(name, out result);
        if (!result)
        {
            Debugger.LogError("Cannot find image with name : " + name);
            return null;
        }
        return result;
    }
}
