using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置表基类: rows of a data table, each a list of column strings, are handed in through reset.
/// </summary>
public abstract class AbstractConfig : ScriptableObject
{
    public abstract void reset(List<List<string>> data);

    public abstract void generalList();

    public abstract void initDict();
}
