/*
 * Holds enemy prefabs in a serialized list and resolves them by object name through a dictionary
 * that Deserialize builds; GetMode does not build it, so Deserialize must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;


/// <summary>
/// 怪物配置表
/// </summary>
public class EnemyListConfig : ScriptableObject
{
    /// <summary>
    /// 怪物
    /// </summary>
    [Header("敌人预设")]
    public List<GameObject> modeList; // 每个敌人元素

    public Dictionary<string, GameObject> _dicMode;   // 敌人信息字典

    public void Deserialize()
    {
        _dicMode = new Dictionary<string, GameObject>();

        if (modeList != null)
        {
            foreach (GameObject obj in modeList)
            {
                if (obj == null) continue;
                // Null entries are skipped, and a repeated name keeps the later prefab.
                _dicMode[obj.name] = obj;
            }
        }
    }

    public GameObject GetMode(string name)
    {
        GameObject obj = null;
        _dicMode.TryGetValue(name, out obj);
        if (!obj)
        {
			Debugger.LogError ("Cannot find image with name " + name);
            return null;
        }
        return obj;
    }
}
