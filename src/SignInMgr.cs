/*
 * Tracks a seven-day sign-in cycle in PlayerPrefs, made of a "day,claimed" record and the time of
 * the last new-day check. InitData loads both and moves to the next day only when a calendar day
 * has passed and the current day's reward was claimed. SignInAward marks the claim and saves it.
 */
using System;
using UnityEngine;

public class SignInMgr
{
    private static SignInMgr _instance;
    public static SignInMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SignInMgr();
            }
            return _instance;
        }
    }

    private readonly static string Key_BallRacer_SignInRecord = "Key_BallRacer_SignInRecord";
    private readonly static string Key_BallRacer_SignInTime = "Key_BallRacer_SignInTime";
    private bool isGet;
    private int _days = 1;
    public int CurDay { get { return _days; } }
    public bool GetState { get { return isGet; } }

    public void InitData()
    {
        if (PlayerPrefs.GetString(Key_BallRacer_SignInTime) == string.Empty) //可能为string.empty；从未打开过该app时设置1天的计数
        {
            PlayerPrefs.SetString(Key_BallRacer_SignInTime, DateTime.MinValue.ToString());
            _days = 1;
            SaveData();
        }

        ParseData(); //游戏主界面初始化数据

        // CompareToLastTime runs first and rewrites the stored time whenever a new day has begun,
        // even if nothing was claimed, so an unclaimed day number is offered again on later days
        // until it is claimed. Example: day 7 claimed, then the app opens the next day as day 1
        // unclaimed.
        if (CompareToLastTime() && isGet) //判断下一天对比领取来增加日期计数和设置领取状态
        {
            _days++;
            if (_days >= 8) _days = 1;
            isGet = false;
            SaveData();
        }
    }

    private void SaveData()//签到记录格式为设置领取  判断是第几天
    {
        // Day 3 claimed is stored as "3,True", which ParseData reads back with Int32.Parse and
        // Boolean.Parse.
        string temp = string.Format("{0},{1}", _days, isGet);
        PlayerPrefs.SetString(Key_BallRacer_SignInRecord, temp);
        Debug.LogError("sData == " + temp);
    }

    private void ParseData()
    {
        var temp = PlayerPrefs.GetString(Key_BallRacer_SignInRecord, "1,False");
        var data = temp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        if (data != null && data.Length != 0)
        {
            _days = Int32.Parse(data[0]);
            isGet = Boolean.Parse(data[1]);
        }

        Debug.LogError("_data == " + temp);
    }

    //判断是否为下一天
    private bool CompareToLastTime()
    {
        DateTime lastTime = System.DateTime.Parse(PlayerPrefs.GetString(Key_BallRacer_SignInTime, System.DateTime.Now.ToString()));
        bool result = System.DateTime.Now.Date > lastTime.Date;
        if (result)
        {
            PlayerPrefs.SetString(Key_BallRacer_SignInTime, System.DateTime.Now.ToString());
        }

        return result;
    }

    public void SignInAward()
    {
        isGet = true;
        SaveData();
    }
}
