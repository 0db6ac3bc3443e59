/*
 * Holds track prefabs in a ScriptableObject and, after Deserialize, indexes them by object name so
 * a track can be fetched by name.
 */
using System.Collections.Generic;
using UnityEngine;

//存储道路预设资源的配置表，用于方便加载并且获取道路
public class RoadTypeListConfig : ScriptableObject
{
    [Header("赛道预设资源")]
    public List<GameObject> modeList;
    public Dictionary<string, GameObject> _dicMode;

    public void Deserialize() //读取回数据
    {
        _dicMode = new Dictionary<string, GameObject>();
        if (modeList != null)
            foreach (var item in modeList)
            {
                // Empty or destroyed slots are skipped, and a later prefab with the same name
                // replaces an earlier one.
                if (!item) continue;
                _dicMode[item.name] = item;
            }
    }

    public GameObject GetRoadMode(string name)
    {
        GameObject result = null;
        _dicMode.TryGetValue(name, out result);
        if (!result)
        {
            Debugger.LogError("Cannot find gameObject with name : " + name);
            return null;
        }
        return result;
    }

    public int GetModeCount()
    {
        // Counts the raw list, including empty slots and duplicate names.
        return modeList.Count;
    }
}//使用时调用Deseialize()，然后用GetRoadMode(String name)直接获取一个赛道
//通过ModeList.Count获取赛道数量
