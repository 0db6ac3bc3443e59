/*
 * Persists the player's coin total in PlayerPrefs; every Instance access reloads the stored value
 * and every change is saved at once.
 */
using UnityEngine;

public class GoldMgr
{
    private static GoldMgr _instance;
    public static GoldMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GoldMgr();
            }
            _instance.coin = PlayerPrefs.GetInt(Key_BallRacer_GoldCount, 0);
            return _instance;
        }
    }

    private readonly static string Key_BallRacer_GoldCount = "Key_BallRacer_GoldCount";
    private int coin;
    public int GetCoin { get { return coin; }

    }//创建添加访问和花费以及coin的访问

    public void AddGold(int num)
    {
        coin += num;
        PlayerPrefs.SetInt(Key_BallRacer_GoldCount, coin);
    }

    public bool SpendGold(int num)
    {
        // With 50 coins, spending 60 returns false and changes nothing, while spending 50 leaves 0
        // and saves it.
        if (num > coin) return false;

        AddGold(-num);
        return true;
    }
}
