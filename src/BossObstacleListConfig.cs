/*
 * Builds a name-to-prefab lookup from the serialized list of obstacle objects and answers queries
 * against it. Deserialize must run before GetMode, since GetMode reads the dictionary without
 * building it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;


/// <summary>
/// 怪物障碍物配置表
/// </summary>
public class BossObstacleListConfig : ScriptableObject
{
    public List<GameObject> modeList; // 每个障碍物元素

    public Dictionary<string, GameObject> _dic;   // 障碍物信息字典

    public void Deserialize()
    {
        _dic = new Dictionary<string, GameObject>();
        if (modeList != null)
        {
            foreach (GameObject obj in modeList)
            {
                if (obj == null) continue;
                // Keyed by object name; a later entry with the same name replaces an earlier one.
                _dic[obj.name] = obj;
            }
        }
    }

    public GameObject GetMode(string name)
    {
        GameObject obj = null;
        _dic.TryGetValue(name, out obj);
        if (!obj)
        {
			Debugger.LogError ("Cannot find image with name " + name);
            return null;
        }
        return obj;
    }
}
