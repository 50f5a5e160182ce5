/*
 * Keeps one combined Action<bool> per ID, so every handler registered under an ID runs when
 * Execute is called with it; instances come from Create because the constructor is private.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 事件分发器
/// 用于特定对象特定事件的分发
/// 内部有个字典结构
/// 键为ID 值为一个事件列表
/// </summary>
/// <typeparam name="ID"></typeparam>
public class EventDictionary<ID>
{
    //字典结构
    private Dictionary<ID, Action<bool>> mBuffer;

    private EventDictionary()
    {
        mBuffer = new Dictionary<ID, Action<bool>>();
    }

    public static EventDictionary<ID> Create()
    {
        return new EventDictionary<ID>();
    }

    public void RegistEvent(ID id, Action<bool> act)
    {
        if (mBuffer.ContainsKey(id))
        {
            // Chains act after earlier handlers, so registering the same handler twice makes it
            // run twice.
            mBuffer[id] += act;
        }
        else
        {
            mBuffer.Add(id, act);
        }
    }

    public void RemoveEvent(ID id, Action<bool> act)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id] -= act;

            // Dropping the emptied entry keeps Execute from calling a null delegate.
            if (mBuffer[id] == null)
            {
                mBuffer.Remove(id);
            }
        }
    }

    public void Execute(ID id, bool result)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id](result);
        }
    }
}
