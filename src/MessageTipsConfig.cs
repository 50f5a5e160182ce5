/*
 * Keeps one message per data row and returns a randomly chosen one on request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 消息提示管理配置
/// </summary>
public class MessageTipsConfig : AbstractConfig
{
    [SerializeField]
    private List<string> list;

    public override void reset(List<List<string>> data)
    {
        list = new List<string>();  
        foreach (List<string> item in data)
        {
            list.Add(item[0]);
        }
    }

    public string GetMsg()
    {
        int len = list.Count;
        // Random.Range with int arguments excludes the max, giving 0 to len-1; an empty list gives
        // index 0, and the lookup then throws.
        int index = UnityEngine.Random.Range(0,len);
        return list[index];
    }

    public override void generalList()
    {

    }

    public override void initDict()
    {

    }
}
