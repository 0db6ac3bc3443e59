/*
 * Parses skin rows into SkinItemInfo entries and serves them by index and by the level that
 * unlocks them. reset fills the list, and each query builds the index map only when it has never
 * existed, so initDict must be called again after a later reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkinItemInfo
{
    public int index;
    public string iconName;
    public string materialName;

    public GetSkinType getType;//购买方式
    public int price;

    public string m_materialName;//模糊皮肤材质名
    public int levelNumber;//自动获得皮肤时需要得关卡数

    public SkinItemInfo() { }

    /// <summary>
    /// Columns in order: index, iconName, materialName, getType as an integer cast to GetSkinType,
    /// price, m_materialName, levelNumber; fewer than seven cells or a non-numeric value in a
    /// numeric column throws.
    /// </summary>
    public static SkinItemInfo Parse(List<string> list)
    {
        SkinItemInfo result = new SkinItemInfo()
        {
            index = int.Parse(list[0]),
            iconName = list[1],
            materialName = list[2],
            getType = (GetSkinType)int.Parse(list[3]),
            price = int.Parse(list[4]),
            m_materialName = list[5],
            levelNumber = int.Parse(list[6])
        };

        return result;
    }
}

public class SkinConfig : AbstractConfig
{
    private Dictionary<int, SkinItemInfo> _dic;
    [SerializeField]
    private List<SkinItemInfo> _list;

    public SkinConfig() { }

    public override void reset(List<List<string>> data)
    {
        if (_list == null)
        {
            _list = new List<SkinItemInfo>();
        }
        else
        {
            _list.Clear();
        }
        foreach (List<string> row in data)
        {
            _list.Add(SkinItemInfo.Parse(row));
        }
    }

    public override void generalList()
    {
        throw new NotImplementedException();
    }

    public override void initDict()
    {
        if (_dic == null)
        {
            _dic = new Dictionary<int, SkinItemInfo>();
        }
        else
        {
            _dic.Clear();
        }
        foreach (SkinItemInfo i in _list)
        {
            _dic[i.index] = i;
        }
    }

    public SkinItemInfo GetSkinItemInfo(int index)
    {
        if (_dic == null)
        {
            initDict();
        }
        // An index missing from the map throws KeyNotFoundException rather than returning null.
        return _dic[index];
    }

    //皮肤项数量
    public int ReturnSkinNum()
    {
        if (_dic == null)
        {
            initDict();
        }
        return _dic.Count;
    }

    //获取皮肤信息
    public Dictionary<int, SkinItemInfo> GetDic()
    {
        if (_dic == null)
        {
            initDict();
        }
        // Returns the live map, so any change a caller makes affects every later lookup.
        return _dic;
    }

    //通关时检测新关卡是否有换皮的关卡
    public bool JudgePassLevelNumber(int level)
    {
        if (_dic == null)
        {
            initDict();
        }
        foreach (var item in _dic)
        {
            if (item.Value.levelNumber == level)
            {
                return true;
            }
        }
        return false;
    }
    //返回皮肤名
    public string ReturnSkinName(int level, out int index)
    {
        if (_dic == null)
        {
            initDict();
        }
        // If no skin is tied to the level, the method returns null and index stays 1; if several
        // are, the first one the dictionary enumerates wins.
        index = 1;
        foreach (var item in _dic)
        {
            if (item.Value.levelNumber == level)
            {
                index = item.Value.index;
                return item.Value.materialName;
            }
        }
        return null;
    }
}
