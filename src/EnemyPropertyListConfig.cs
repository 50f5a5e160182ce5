/*
 * Indexes the serialized modeList of GameObjects by name. Deserialize must run before GetMode,
 * which logs an error and returns null for unknown names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人属性配置
/// </summary>
public class EnemyPropertyListConfig : ScriptableObject
{
    [Header("敌人属性预设")]
    public List<GameObject> modeList;

    public Dictionary<string, GameObject> _dicMode;

    // 反序列化方法
    public void Deserialize()
    {
        _dicMode = new Dictionary<string, GameObject>();
        foreach (var i in modeList ?? new List<GameObject>()) {
            if(i == null) continue;
            // Entries are keyed by object name, so a later entry with the same name replaces an
            // earlier one.
            _dicMode[i.name] = i;
        }
    }

    public GameObject GetMode(string name)
    {
        GameObject obj = null;
        _dicMode.TryGetValue(name, out obj);
        if (obj == null) {
		    Debugger.LogError("Cannot find image with name " + name);
            return null;
        }
        return obj;
    }
}
