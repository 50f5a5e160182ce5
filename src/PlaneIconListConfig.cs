/*
 * Returns a plane's icon by its 1-based number.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞机Icon配置
/// </summary>
public class PlaneIconListConfig : ScriptableObject
{
    [Header("飞机Icon列表")]
    public List<Sprite> listIcons;

    public Sprite GetPlaneIcon(int index)
    {
        // Valid numbers run from 1 to Count: with 5 icons, number 5 maps to listIcons[4], while 0
        // or 6 log an error and return null.
        if(index > listIcons.Count || index <= 0)
        {
            Debugger.LogError("输入飞机编号越界,请检查！");
            return null;
        }
        return listIcons[index - 1];
    }
}
