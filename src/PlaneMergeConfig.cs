/*
 * Parses rows of strings into plane stats and keeps them in the serialized _list. initDict builds
 * a dictionary from _list, either when called directly or on the first lookup, and lookups go
 * through that dictionary. MaxPlaneInfo treats the row count as the highest index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞机合成数据
/// </summary>
[System.Serializable]
public class PlaneMergeInfo
{
    public int index;
    // 飞机品质
    public int level;
    // 射速
    public float shootSpeed;
    // 火力
    public float shootFire;
    // 移速
    public float moveSpeed;
    // 初始购买价格
    public long initialPrice;
    // 价格系数
    public float pricePercent;
    // 出售金币数量
    public long productGoldNumber;
    // 名字
    public string name;
    // 飞机描述
    public string desc;
    // 购买价格
    public string percentNumber;
    // 离线挂机宝石
    public int jewelAwardNum;
    // 购买宝石
    public int buyJewelNum;
    // 子弹名称
    public string bulletName;

    /// <summary>
    /// Each row needs at least 14 columns in this fixed order. Numeric parsing throws on
    /// non-numeric text, and float parsing follows the current culture's decimal separator.
    /// </summary>
    public static PlaneMergeInfo Parse(List<string> list)
    {
        PlaneMergeInfo info = new PlaneMergeInfo()
        {
            index = int.Parse(list[0]),
            level = int.Parse(list[1]),
            shootSpeed = float.Parse(list[2]),
            shootFire = float.Parse(list[3]), 
            moveSpeed = float.Parse(list[4]), 
            initialPrice = long.Parse(list[5]),
            pricePercent = float.Parse(list[6]),
            productGoldNumber = long.Parse(list[7]),
            name = list[8],
            desc = list[9],
            percentNumber = list[10],
            jewelAwardNum = int.Parse(list[11]),
            buyJewelNum = int.Parse(list[12]),
            bulletName = list[13],
        };
        return info;
    }
}

/// <summary>
/// 飞机合成配置
/// </summary>
public class PlaneMergeConfig : AbstractConfig
{
    private Dictionary<int, PlaneMergeInfo> _dic;

    [SerializeField]
    public List<PlaneMergeInfo> _list;

    public override void reset(List<List<string>> list)
    {
        if (_list == null)
        {
            _list = new List<PlaneMergeInfo>();
        }
        else
        {
            // Clearing rather than appending makes each reset replace all previous rows.
            _list.Clear();
        }

        foreach (List<string> line in list)
        {
            _list.Add(PlaneMergeInfo.Parse(line));
        }
    }

    public override void generalList()
    {
        
    }

    public override void initDict()
    {
        if (_dic == null)
        {
            _dic = new Dictionary<int, PlaneMergeInfo>();
        }
        else
        {
            _dic.Clear();
        }
        foreach (PlaneMergeInfo item in _list)
        {
            // Indexer assignment lets a duplicate index overwrite the earlier row instead of
            // throwing.
            _dic[item.index] = item;
        }
    }

    public PlaneMergeInfo GetPlaneMergeInfo(int index)
    {
        // The dictionary is built only while it is still null, so after a later reset it keeps the
        // old rows until initDict is called again.
        if (_dic == null)
        {
            this.initDict();
        }
        return _dic[index];
    }

    public int GetPlaneNumber()
    {
        if (_dic == null)
        {
            this.initDict();
        }
        return _dic.Count;
    }

    public PlaneMergeInfo MaxPlaneInfo()
    {
        // With 30 rows indexed 1 to 30, this fetches index 30; an index missing from the
        // dictionary throws KeyNotFoundException.
        return GetPlaneMergeInfo(_list.Count);
    }
}
