/*
 * Tracks which skins the player owns and which one is worn, saving both to PlayerPrefs and
 * checking indices against the SkinConfig taken from Launch. LoadSkinStatus must run before the
 * ownership calls, because it creates dicSkins; it restores the owned set and the current index,
 * then raises OnSwitchSkin. On success AddSkin, BuySkin and SwitchSkin set the current skin and
 * save the whole state; AddSkin raises no event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//管理皮肤状态集，通过字典存储获得的皮肤
public class SkinMgr
{
    private static SkinMgr _instance;
    private readonly static string Key_BallRacer_SkinStatus = "Key_BallRacer_SkinStatus";
    private readonly static string Key_BallRacer_CurSkinIndex = "Key_BallRacer_CurSkinIndex";

    public Dictionary<int, int> dicSkins;
    private SkinConfig _skinConfig;
    public Action OnSwitchSkin;
    public Action OnBuySkin;

    private int _curSkinIndex = 1;

    private SkinMgr()
    {
        // Launch.Instance and its skin config must already exist when SkinMgr.Instance is first
        // read.
        _skinConfig = Launch.Instance._skinConfig;
    }

    public static SkinMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SkinMgr();
            }
            return _instance;
        }
    }

    public int CurSkinIndex { get { return _curSkinIndex; } }

    public void LoadSkinStatus()
    {
        dicSkins = new Dictionary<int, int>();
        if (Launch.isFirstEnterGame)
        {
            // AddSkin saves at once, so skin 1 is already in the stored string read next; with
            // checkExist true, keys already in the dictionary are not added a second time.
            AddSkin(1);//第一次进入游戏自动获得1号皮肤
        }
        string data = PlayerPrefs.GetString(Key_BallRacer_SkinStatus, string.Empty);
        ParseSkinByString(data, ref dicSkins, true);
        _curSkinIndex = PlayerPrefs.GetInt(Key_BallRacer_CurSkinIndex, 1);
        Debug.LogError("_curSkinIndex = " + _curSkinIndex);
        if (OnSwitchSkin != null)
        {
            OnSwitchSkin();
        }
    }

    //添加皮肤
    public void AddSkin(int skinIndex)
    {
        if (_skinConfig.GetSkinItemInfo(skinIndex) == null) return;

        if (!dicSkins.ContainsKey(skinIndex)) //皮肤索引不存在时添加
        {
            dicSkins.Add(skinIndex, 1);//默认值为1
        }
        _curSkinIndex = skinIndex;
        SaveStatus();
    }

    //存储皮肤状态在本地
    public void SaveStatus()
    {
        // Example: current skin 3 with skins 1 and 3 owned saves as "3:1,1;3,1;".
        string data = string.Format("{0}:", _curSkinIndex);//格式为index:空
        foreach (KeyValuePair<int, int> item in dicSkins)
        {
            data += string.Format("{0},{1};", item.Key, item.Value);//左右转化，.Key指皮肤编号
            //添加字典中的内容格式为key1,value1;key2,value2
        }

        PlayerPrefs.SetInt(Key_BallRacer_CurSkinIndex, _curSkinIndex);
        PlayerPrefs.SetString(Key_BallRacer_SkinStatus, data);
    }

    public void SwitchSkin(int skinIndex)
    {
        if (_skinConfig.GetSkinItemInfo(skinIndex) == null) return;

        _curSkinIndex = skinIndex;
        SaveStatus();

        if (OnSwitchSkin != null)
        {
            OnSwitchSkin();
        }
    }

    public int GetSkinNum()
    {
        return _skinConfig.ReturnSkinNum();
    }

    public SkinItemInfo GetSkinItemInfo(int index)
    {
        return _skinConfig.GetSkinItemInfo(index);
    }

    public void BuySkin(int skinIndex)
    {
        Debug.LogError("BuySkin : " + skinIndex);
        // Buying the skin already worn does nothing and raises no event.
        if (skinIndex == _curSkinIndex || _skinConfig.GetSkinItemInfo(skinIndex) == null) return;

        if (!dicSkins.ContainsKey(skinIndex)) //购买的皮肤在字典中不存在则增加，并切换到原始状态（1）
        {
            dicSkins.Add(skinIndex, 1);
        }
        _curSkinIndex = skinIndex;
        SaveStatus();

        if (OnBuySkin != null)
        {
            OnBuySkin();
        }
    }

    //皮肤状态是否存在
    public bool IsOwnSkin(int skinIndex)
    {
        if (dicSkins.ContainsKey(skinIndex))
        {
            return true;
        }
        return false;
    }

    //新方法，将文件里的皮肤获取转化为字典模式，方便管理和存储PlayerSave的数据
    private void ParseSkinByString(string data, ref Dictionary<int, int> dic, bool checkExist)
    {
        if (data == null || data.Length == 0) return;

        // For "3:1,1;3,1;" the split gives "3" and "1,1;3,1;", and the pairs 1 to 1 and 3 to 1 are
        // added. A state with no owned skins saves as "3:", which splits to just "3"; that piece
        // holds no comma pair and adds nothing.
        string[] temp = data.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        string second = string.Empty;
        if (temp.Length >= 2) //格式为 index:key1,value1;key2,value2...
        {
            second = temp[1];
        }
        else//否则取第一段
        {
            second = temp[0];
        }

        if (second == null) return;//若为空返回

        string[] arr = second.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);//按;分割，确保两个Key直接有分割
        foreach (var item in arr)
        {
            string[] kv = item.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);//按，分割
            if (kv.Length >= 2)
            {
                int key = int.Parse(kv[0]);
                int value = int.Parse(kv[1]);

                // Without checkExist, a key already present would make Dictionary.Add throw.
                if (!checkExist || !dic.ContainsKey(key))//不检测或不存在时添加
                {
                    dic.Add(key, value);
                }
            }
        }
    }
}
