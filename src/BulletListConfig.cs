/*
 * Maps bullet prefabs by object name for lookup, building the map from the serialized list on
 * first request if Deserialize has not already run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;


/// <summary>
/// 子弹配置表
/// </summary>
public class BulletListConfig : ScriptableObject
{
    /// <summary>
    /// 子弹数据
    /// </summary>
    [Header("飞机子弹列表")]
    public List<GameObject> lists; // 每个元素

    public Dictionary<string, GameObject> _dic;   // 信息字典

    public void Deserialize()
    {
        _dic = new Dictionary<string, GameObject>();

        if (lists != null)
        {
            foreach (GameObject obj in lists)
            {
                if (obj == null) continue;
                _dic[obj.name] = obj;
            }
        }
    }

    public GameObject GetbulletMode(string name)
    {
        // Because of this lazy build a caller may skip Deserialize; a missing name logs an error
        // and returns null.
        if (_dic == null) Deserialize();
        GameObject obj = null;
        _dic.TryGetValue(name, out obj);
        if (!obj)
        {
			Debugger.LogError ("Cannot find bullet with name " + name);
            return null;
        }
        return obj;
    }
}
