/*
 * Tracks the plane level in use, the highest unlocked level and how often each level has been
 * bought, and derives prices, purchase methods and gold output from those numbers and the plane
 * config. LoadingData must run first. It takes the configs from Launch, reads both levels from
 * PlayerPrefs and loads the purchase counts that PriceForGold and BuySuccess index by level minus
 * one. MergeMgr calls BuySuccess when a plane is placed, and TotalGoldEarning reads MergeMgr's
 * board to sum the output.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞机等级、购买与产出数据管理
/// </summary>
public class PlaneMergeMgr
{
    private static readonly string Key_MergePlaneSuper_CurPlaneLevel = "Key_MergePlaneSuper_CurPlaneLevel";//当前使用飞机等级
    private static readonly string Key_MergePlaneSuper_MaxUnlockPlaneLevel = "Key_MergePlaneSuper_MaxUnlockPlaneLevel";//最大飞机解锁等级
    private static readonly string Key_MergePlaneSuper_PayNumber = "Key_MergePlaneSuper_PayNumber";//购买飞机数量

    private static PlaneMergeMgr _instance;

    private PlaneMergeConfig _planeMergeConfig;//数据配置
    private PlaneModeListConfig planeModeListConfig;
    private PlaneIconListConfig planeIconListConfig;

    private int _curPlaneLevel = 1;//当前使用飞机等级ID
    private int _maxUnlockLevel = 1;//最大飞机解锁等级ID
    /// <summary>
    /// Index level-1 holds the purchase count for that level. The list is saved as a
    /// semicolon-joined string and padded to the config's plane count.
    /// </summary>
    private List<int> payNumList;//购买的飞机数量列表
    /// <summary>
    /// This multiplies every value from GetPlaneProductGoldNumber, and so also the TotalGoldEarning
    /// result.
    /// </summary>
    private int _multipleEarning = 1;//产出倍数
    private int[] minJewelPrice = new int[] { 10, 15, 20, 25, 30, 35 };
    private int[] maxJewelPrice = new int[] { 15, 20, 25, 30, 35, 40 };

    public static PlaneMergeMgr Instance
    {
        get
        {
            if (_instance == null)
                _instance = new PlaneMergeMgr();

            return _instance;
        }
    }

    public PlaneModeListConfig PlaneModeListConfig
    {
        get { return planeModeListConfig; }
    }

    public PlaneIconListConfig PlaneIconListConfig
    {
        get { return planeIconListConfig; }
    }

    public int GetCurPlaneLevel
    {
        get { return _curPlaneLevel; }
    }

    public int GetMaxUnlockLevel
    {
        get { return _maxUnlockLevel; }
    }

    public int MultipleEarning
    {
        get { return _multipleEarning; }
        set { _multipleEarning = value; }
    }

    public void LoadingData(int index,bool isOpenTest = false)
    {
        //初始化读表数据信息
        planeModeListConfig = Launch.Instance._planeModeListConfig;
        planeIconListConfig = Launch.Instance._planeIconListConfig;
        _planeMergeConfig = Launch.Instance._planeMergeConfig;

        //计算（获取）当前飞机等级和最大解锁飞机
        if (isOpenTest)
        {
            // Test mode makes the given level both the one in use and the highest unlocked.
            _curPlaneLevel = index;
            _maxUnlockLevel = index;
        }
        else
        {
            _curPlaneLevel = PlayerPrefs.GetInt(Key_MergePlaneSuper_CurPlaneLevel, 1);
            _maxUnlockLevel = PlayerPrefs.GetInt(Key_MergePlaneSuper_MaxUnlockPlaneLevel, 1);
        }

        //初始化获取购买的飞机数量
        GetPayNumData();
    }

    public void SwitchPlane(int index)
    {
        // A level with no config entry is ignored, and the current level and its save stay
        // unchanged.
        if (_planeMergeConfig.GetPlaneMergeInfo(index) == null)
        {
            return;
        }

        _curPlaneLevel = index;

        PlayerPrefs.SetInt(Key_MergePlaneSuper_CurPlaneLevel, _curPlaneLevel);
    }

    public void UnlockNewPlane()
    {
        _maxUnlockLevel++;
        // Unlocking switches to the new level at once.
        _curPlaneLevel = _maxUnlockLevel;

        PlayerPrefs.SetInt(Key_MergePlaneSuper_CurPlaneLevel, _curPlaneLevel);
        PlayerPrefs.SetInt(Key_MergePlaneSuper_MaxUnlockPlaneLevel, _maxUnlockLevel);

        StatisticsData.Instance.SendData(StatisticsID.CurMaxPlaneLevel, _curPlaneLevel);
    }

    #region 飞机购买内容
    private void GetPayNumData()
    {
        if (payNumList == null)
        {
            payNumList = new List<int>();
        }
        else
        {
            payNumList.Clear();
        }

        string data = PlayerPrefs.GetString(Key_MergePlaneSuper_PayNumber, string.Empty);
        if (data == null || data == string.Empty)
        {
            // With no save yet, every level starts at zero purchases.
            for (int i = 0; i < GetPlaneNumber(); i++)
            {
                payNumList.Add(0);
            }
        }
        else
        {
            string[] temp = data.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < temp.Length; i++)
            {
                payNumList.Add(int.Parse(temp[i]));
            }
            // Planes the save has no count for yet have never been bought.
            for (int i = payNumList.Count; i < GetPlaneNumber(); i++)
            {
                payNumList.Add(0);
            }
        }
    }

    private void SavePayNumData()
    {
        string data = string.Empty;

        // With no counts an empty string is saved, which GetPayNumData later treats as no save.
        if (payNumList != null && payNumList.Count != 0)
        {
            for (int i = 0; i < payNumList.Count; i++)
            {
                data += payNumList[i] + ";";
            }
        }

        PlayerPrefs.SetString(Key_MergePlaneSuper_PayNumber, data);
    }

    //购买成功
    public void BuySuccess(int level)
    {
        if (payNumList != null)
        {
            // level is 1-based, so a level above the loaded count throws.
            payNumList[level - 1]++;
            SavePayNumData();
        }
    }
    #endregion

    /// <summary>
    /// 获取飞机购买方式（收费飞机中的一个）
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public BuyPlaneType GetBuyPlaneType(int level)
    {
        BuyPlaneType type = BuyPlaneType.Gold;
        // Below 8 unlocked levels, only a level of 0 or less reaches the default and stays Gold.
        if (_maxUnlockLevel < 8)
        {
            if (level <= _maxUnlockLevel)
            {
                switch (level)
                {
                    case 1:
                    case 2:
                    case 3:
                    type = BuyPlaneType.Gold;
                        break;
                    case 4:
                    type = BuyPlaneType.Vedio;
                        break;
                    case 5:
                    case 6:
                    type = BuyPlaneType.Jewel;
                        break;
                    case 7:
                    type = BuyPlaneType.NotBuy;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                type = BuyPlaneType.NotUnLock;
            }
        }
        else
        {
            // From 8 unlocked the bands slide with the top level. Example: with 10 unlocked, 11
            // and up are locked, 9–10 cannot be bought, 7–8 cost jewels, 6 is video and 1–5 cost
            // gold.
            if (level > _maxUnlockLevel)
            {
                type = BuyPlaneType.NotUnLock;
            }
            else if (level > _maxUnlockLevel - 2)
            {
                type = BuyPlaneType.NotBuy;
            }
            else if (level > _maxUnlockLevel - 4)
            {
                type = BuyPlaneType.Jewel;
            }
            else if (level > _maxUnlockLevel - 5)
            {
                type = BuyPlaneType.Vedio;
            }
            else
            {
                type = BuyPlaneType.Gold;
            }
        }

        return type;
    }

    /// <summary>
    /// 获取花费金额
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public long GetPlanePrice(int level,out CurrencyType payType)
    {
        BuyPlaneType type = GetBuyPlaneType(level);
        // The gold price is the fallback, so video, not-buyable and locked levels still return it,
        // with Gold as the pay type.
        long price = PriceForGold(level);
        payType = CurrencyType.Gold;
        switch (type)
        {
            case BuyPlaneType.Gold:
            payType = CurrencyType.Gold;
            price = PriceForGold(level);
                break;
            case BuyPlaneType.Vedio:
                break;
            case BuyPlaneType.Jewel:
                payType = CurrencyType.Jewel;
                price = PriceForJewel(level);
                break;
            case BuyPlaneType.NotBuy:
                break;
            case BuyPlaneType.NotUnLock:
                break;
            default:
                break;
        }

        return price;
    }

    private int PriceForJewel(int level)
    {
        return GetPlaneMergeInfo(level).buyJewelNum;
    }

    private long PriceForGold(int level)
    {
        int num = payNumList[level - 1];
        // The growth rate is 0.1 for levels 1–2 and 0.15 above, stored in the shared percent
        // field.
        percent = level < 3 ? 0.1f : 0.15f;

        //总价 = 初始价格 * （e ^ (比例*玩家对该飞机的购买次数)）
        long initPrice = GetPlaneMergeInfo(level).initialPrice;
        // Example: with initialPrice 100, level 3 bought twice gives 100 * e^0.3 ≈ 134.99, which
        // is truncated to 134.
        return (long)(initPrice * Mathf.Exp(percent * num));
    }

    /// <summary>
    /// 获取性价比最优解
    /// </summary>
    /// <param name="curLevel"></param>
    /// <returns></returns>
    public long BuyPlaneOptimalSolution(out int curLevel)
    {
        // num is the highest level offered. It follows the unlocked level up to 3, stays at 3
        // through 7 unlocked, and is max minus 4 after that.
        int num = 1;
        if (_maxUnlockLevel <= 3)
        {
            num = _maxUnlockLevel;
        }
        else if (_maxUnlockLevel <= 7)
        {
            num = 3;
        }
        else
        {
            num = _maxUnlockLevel - 4;
        }

        //最优解
        int intialLevel = GetCurAirBoxLevel();
        List<float> priceList = new List<float>();
        for (int i = intialLevel; i <= num; i++)
        {
            // Each price is divided by 2^(level-1), so the score is gold per level-1 equivalent
            // when two planes merge into one a level higher. Example: with 10 unlocked, levels 3
            // to 6 are scored, and a level 5 costing 800 scores 800 / 16 = 50.
            priceList.Add(PriceForGold(i) / Mathf.Pow(2, i - 1));
        }

        curLevel = intialLevel;

        float minValue = priceList[0];
        for (int i = 0; i < priceList.Count; i++)
        {
            // Strict less-than keeps the lowest level on ties.
            if (priceList[i] < minValue)
            {
                minValue = priceList[i];
                curLevel = intialLevel + i;
            }
        }

        return PriceForGold(curLevel);
    }

    public bool IsEnoughGold()
    {
        int curLevel = 1;
        long price = BuyPlaneOptimalSolution(out curLevel);
        // Only the price of the best-value level is checked against the player's gold.
        return CurrencyMgr.Instance.GetGold >= price;
    }

    /// <summary>
    /// PriceForGold sets this field again before each price it computes.
    /// </summary>
    private float percent = .0676f;//比例（自定义的某一个值，这个值越大，飞机花的钱及速度提升）

    #region 金币产出总计
    /// <summary>
    /// 金币产出总计
    /// </summary>
    /// <returns></returns>
    public long TotalGoldEarning()
    {
        long profit = 0;

        List<int> _list = MergeMgr.Instance.GetPlaneList;
        for (int i = 0; i < _list.Count; i++)
        {
            // Empty slots and negative entries add nothing.
            if (_list[i] > 0)
            {
                profit += GetPlaneProductGoldNumber(_list[i]);
            }
        }

        // Integer division by 5 drops any remainder.
        return profit / 5;
    }
    #endregion

    //获取当前可购买盲盒飞机等级
    public int GetCurAirBoxLevel()
    {
        //设计配置飞机解锁等级
        int level = 1;
        // Example: 7 unlocked gives 2, and from 15 on the level is max minus 10, so 16 gives 6.
        if (_maxUnlockLevel < 6)
        {
            level = 1;
        }
        else if (_maxUnlockLevel < 9)
        {
            level = 2;
        }
        else if (_maxUnlockLevel < 12)
        {
            level = 3;
        }
        else if (_maxUnlockLevel < 15)
        {
            level = 4;
        }
        else
        {
            level = _maxUnlockLevel - 10;
        }
        return level;
    }

    public int CalculateTargetPlaneLevel(int _curLevel)
    {
        int _targetLevel = _curLevel + 1;
        // Example with 10 unlocked: levels 4–6 go to 7. Level 3 goes to 6 or 7, because
        // Random.Range excludes its int upper bound. Levels 2 and below jump 3 to 5 levels, and 7
        // and up go one level higher.
        if (_curLevel <= _maxUnlockLevel - 4 && _curLevel >= _maxUnlockLevel - 6)
        {
            _targetLevel = _maxUnlockLevel - 3;
        }
        else if (_curLevel == _maxUnlockLevel - 7)
        {
            _targetLevel = UnityEngine.Random.Range(_curLevel + 3, _curLevel + 5);
        }
        else if (_curLevel <= _maxUnlockLevel - 8)
        {
            _targetLevel = UnityEngine.Random.Range(_curLevel + 3, _curLevel + 6);
        }

        return _targetLevel;
    }

    public int TryOutPlaneLevel()
    {
        // Example: 5 unlocked gives 8, while 38 unlocked gives 41, which is capped to 40.
        return Mathf.Min(_maxUnlockLevel + 3, 40);
    }

    public long GetPlaneProductGoldNumber(int index)
    {
        // A level with no config entry gives null info here, and the member access then throws.
        return _planeMergeConfig.GetPlaneMergeInfo(index).productGoldNumber * _multipleEarning;
    }

    public int GetPlaneNumber()
    {
        return _planeMergeConfig.GetPlaneNumber();
    }

    public PlaneMergeInfo GetPlaneMergeInfo(int index)
    {
        return _planeMergeConfig.GetPlaneMergeInfo(index);
    }
}
