/*
 * Turns string rows into RoadInfo entries, with column 0 as the id and column 1 as the name, and
 * looks them up by id. reset refills the list; initDict rebuilds the map, and a later row with the
 * same id overwrites an earlier one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoadInfo
{
    public int roadId;
    public string roadName;

    public RoadInfo() { }

    public static RoadInfo Parse(List<string> list)
    {
        RoadInfo result = new RoadInfo()
        {
            roadId = int.Parse(list[0]),
            roadName = list[1],
        };
        return result;
    }
}

public class RoadConfig : AbstractConfig
{
    private Dictionary<int, RoadInfo> _dic;
    [SerializeField]
    private List<RoadInfo> lists;

    public RoadConfig() { }

    public override void reset(List<List<string>> data)
    {
        if (lists == null)
        {
            lists = new List<RoadInfo>();
        }
        else
        {
            lists.Clear();
        }
        foreach (List<string> row in data)
        {
            lists.Add(RoadInfo.Parse(row));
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
            _dic = new Dictionary<int, RoadInfo>();
        }
        else
        {
            _dic.Clear();
        }
        foreach (var item in lists)
        {
            _dic[item.roadId] = item;
        }
    }

    public RoadInfo GetRoadInfo(int id)
    {
        RoadInfo temp = null;
        // The map is built here only if it has never existed, so after a fresh reset initDict must
        // be called again for new rows to show.
        if (_dic == null)
        {
            initDict();
        }
        // A missing id yields null rather than throwing.
        if (_dic.ContainsKey(id))
        {
            temp = _dic[id];
        }
        return temp;
    }
}
