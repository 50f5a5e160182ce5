/*
 * Loads boss obstacle rows from string tables into a serialized list and looks them up by index
 * through a dictionary built from that list. GetInfo builds the dictionary on first use, so a
 * later reset leaves it stale until initDict runs again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObstacleInfo
{
    public int index;
    public string name;

    /// <summary>
    /// Each row needs at least two cells: an integer index, then a name. int.Parse throws on
    /// non-numeric text.
    /// </summary>
    public static ObstacleInfo Parse(List<string> list)
    {
        return new ObstacleInfo
        {
            index = int.Parse(list[0]),
            name = list[1],
        };
    }
}

public class BossObstacleConfig : AbstractConfig
{
    private Dictionary<int, ObstacleInfo> _dic;
    [SerializeField]
    List<ObstacleInfo> lists; 

    public override void reset(List<List<string>> data)
    {
        if (lists == null)
        {
            lists = new List<ObstacleInfo>();
        }
        else
        {
            lists.Clear();
        }

        foreach (var list in data)
        {
            lists.Add(ObstacleInfo.Parse(list));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (_dic == null)
        {
            _dic = new Dictionary<int, ObstacleInfo>();
        }
        else
        {
            _dic.Clear();
        }
        foreach(var t in lists)
        {
            // A duplicate index doesn't throw. The later row replaces the earlier one.
            _dic[t.index] = t;
        }
    }

    public ObstacleInfo GetInfo(int sId)
    {
        ObstacleInfo res = null;
        if (_dic == null)
        {
            initDict();
        }

        // An unknown id gives null rather than an exception.
        if (_dic.ContainsKey(sId))
        {
            res = _dic[sId];
        }
        return res;
    }
}
