/*
 * Loads rows of string cells into a list of index and name entries, then maps them by index for
 * lookup. reset refills the list and initDict rebuilds the map from it. The query methods build
 * the map only when it has never existed, so initDict must be called again after a later reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AINameItemInfo
{
    public int index;
    public string name;

    public AINameItemInfo() { }

    /// <summary>
    /// Column 0 is parsed as the integer index and column 1 is taken as the name; a row with fewer
    /// than two cells or a non-numeric first cell throws.
    /// </summary>
    public static AINameItemInfo Parse(List<string> list)
    {
        AINameItemInfo result = new AINameItemInfo()
        {
            index = int.Parse(list[0]),
            name = list[1],
        };
        return result;
    }
}

public class AINameConfig : AbstractConfig
{
    private Dictionary<int, AINameItemInfo> _dic;

    [SerializeField]
    private List<AINameItemInfo> _list;

    public AINameConfig() { }

    public override void reset(List<List<string>> data)
    {
        if (_list == null)
        {
            _list = new List<AINameItemInfo>();
        }
        else
        {
            _list.Clear();
        }
        foreach (List<string> row in data)
        {
            _list.Add(AINameItemInfo.Parse(row));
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
            _dic = new Dictionary<int, AINameItemInfo>();
        }
        else
        {
            _dic.Clear();
        }
        foreach (AINameItemInfo i in _list)
        {
            _dic[i.index] = i;
        }
    }

    public int ReturnNameNumber()
    {
        if (_dic == null)
        {
            initDict();
        }
        return _dic.Count;
    }

    public string ReturnName(int index)
    {
        if (_dic == null)
        {
            initDict();
        }
        // An index missing from the map throws KeyNotFoundException.
        return _dic[index].name;
    }
}
