/*
 * Maps each ID to a multicast Action<Param>, so callers can subscribe handlers, unsubscribe them,
 * and fire every handler for an ID with one argument. Instances come only from Create, because the
 * constructor is private.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventDictionary<ID, Param>
{
    private Dictionary<ID, Action<Param>> mBuffer;

    private EventDictionary()
    {
        mBuffer = new Dictionary<ID, Action<Param>>();
    }

    public static EventDictionary<ID, Param> Create()
    {
        return new EventDictionary<ID, Param>();
    }

    public void RegistEvent(ID id, Action<Param> act)
    {
        if (act == null) return;

        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id] += act;
        }
        else
        {
            mBuffer.Add(id, act);
        }
    }


    public void RemoveEvent(ID id, Action<Param> act)
    {
        if (mBuffer.ContainsKey(id))
        {
            // Subtracting the last handler yields null, and dropping the key then stops Execute
            // from invoking a null delegate for this ID.
            mBuffer[id] -= act;
            if (mBuffer[id] == null)
            {
                mBuffer.Remove(id);
            }
        }
    }

    public void Clear(ID id)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer.Remove(id);
        }
    }


    public void Clear()
    {
        mBuffer.Clear();
    }

    public void Execute(ID id, Param p)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id](p);
        }
    }

    public void ExecuteAndRemove(ID id, Param p)
    {
        if (mBuffer.ContainsKey(id))
        {
            Action <Param> c = mBuffer[id];
            // The entry is removed before the call, so a handler that registers for this ID while
            // running starts a fresh entry instead of being discarded.
            mBuffer.Remove(id);
            c(p);
        }
    }

    public void RegistEventSingle(ID id, Action<Param> act)
    {
        if (mBuffer.ContainsKey(id))
        {
            // This overwrites any handlers already stored for the ID, where RegistEvent would
            // combine with them.
            mBuffer[id] = act;
        }
        else
        {
            mBuffer.Add(id, act);
        }
    }
}
