/*
 * Turns table rows into StageInfo records kept in a serialized list, then indexes them by their
 * index field for lookup. reset fills the list and initDict builds the dictionary from it; GetInfo
 * builds the dictionary on first use if it is still null.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageConfig : AbstractConfig
{
    private Dictionary<int, StageInfo> _dic;

    [SerializeField]
    private List<StageInfo> _stageInfos;

    public override void reset(List<List<string>> data)
    {
        if (_stageInfos == null)
        {
            _stageInfos = new List<StageInfo>();
        }
        else
        {
            _stageInfos.Clear();
        }

        foreach (var item in data)
        {
            _stageInfos.Add(StageInfo.Parse(item));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (_dic == null)
        {
            _dic = new Dictionary<int, StageInfo>();
        }
        else
        {
            _dic.Clear();
        }

        foreach (var item in _stageInfos)
        {
            // Assignment rather than Add, so a repeated index keeps the last row instead of
            // throwing.
            _dic[item.index] = item;
        }
    }

    /// <summary>
    /// 返回null表示没找到
    /// </summary>
    public StageInfo GetInfo(int index)
    {
        StageInfo tempInfo=null;
        if (_dic==null)
        {
            // Only runs while _dic is null; after a later reset, initDict must be called again for
            // lookups to see the new rows.
            initDict();
        }
        if (_dic.ContainsKey(index))
        {
            tempInfo = _dic[index];
        }
        return tempInfo;
    }


    public int GetStageCount()
    {
        return _stageInfos.Count;
    }
}
