/*
 * Stores plane prefabs and clones one on request by a 1-based number.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>     
/// 
/// 飞机模型列表 
/// 
/// </summary>     
public class PlaneModeListConfig : ScriptableObject
{
    [Header("飞机模型列表")]
    public List<GameObject> listModes;

    /// <summary>
    /// 传入编号(第一个为Index1不是Index0)
    /// </summary>
    public GameObject GetPlaneMode( int index )
    {
        if ( index > listModes.Count || index <= 0 )
        {
            Debugger.LogError("输入飞机编号越界,请检查！");
            return null;
        }
        
        // Number 1 clones listModes[0] and number Count clones the last entry; 0 or anything
        // beyond Count is logged and returns null above.
        return Instantiate( listModes[ index - 1 ] );
    }
}
