/*
 * A lazily created singleton that tries to spend the price in gold through GoldMgr and passes the
 * result to the callback.
 */
using UnityEngine;
using System;

public class ExpendMgr{

    private static ExpendMgr _instance;
    public ExpendMgr() { }
    public static ExpendMgr Instance
    {
        get
        {
            if (_instance == null) _instance = new ExpendMgr();
            return _instance;
        }
    }

    public void Buy (int price, Action<bool> cb)
    {
        bool success = GoldMgr.Instance.SpendGold(price);
        cb(success);
    }
}
