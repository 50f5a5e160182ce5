/*
 * Holds the player's gold, jewel and box-key balances in one lazily created shared instance and
 * mirrors each balance to PlayerPrefs as a decimal string. LoadingData must run first to pull
 * stored values into memory. After that, AddCurrency is the one path that changes a balance, saves
 * it and raises OnCurrencyRefresh. SpendCurrency checks the balance and then hands AddCurrency the
 * negated amount.
 */
using System;
using UnityEngine;

public class CurrencyMgr
{
    private static CurrencyMgr _instance;

    private static readonly string Key_MergePlaneSuper_GoldNumber = "Key_MergePlaneSuper_GoldNumber";
    private static readonly string Key_MergePlaneSuper_JewelNumber = "Key_MergePlaneSuper_JewelNumber";
    private static readonly string Key_MergePlaneSuper_BoxKeyNumber = "Key_MergePlaneSuper_BoxKeyNumber";

    /// <summary>
    /// Invoked after each nonzero change made through AddCurrency, spends included, so listeners
    /// can redraw balances; LoadingData does not raise it.
    /// </summary>
    public Action OnCurrencyRefresh;

    #region 货币数据
    private long gold;
    private long jewel;
    private long boxKey;
    #endregion

    public static CurrencyMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CurrencyMgr();
            }
            return _instance;
        }
    }

    public long GetGold { get { return gold; } }
    public long GetJewel { get { return jewel; } }
    public long GetBoxKey { get { return boxKey; } }

    public void LoadingData(long jewelNum, bool isOpenTest = false)
    {
        // With no stored value, gold starts at 1500 and box keys at 0.
        gold = long.Parse(PlayerPrefs.GetString(Key_MergePlaneSuper_GoldNumber, "1500"));
        boxKey = long.Parse(PlayerPrefs.GetString(Key_MergePlaneSuper_BoxKeyNumber, "0"));

        // When isOpenTest is true the jewel balance comes from jewelNum instead of storage, and
        // nothing is written back until the next jewel change.
        if (isOpenTest)
        {
            jewel = jewelNum;
        }
        else
        {
            jewel = long.Parse(PlayerPrefs.GetString(Key_MergePlaneSuper_JewelNumber, "0"));
        }
    }

    /// <summary>
    /// 增加货币
    /// </summary>
    public void AddCurrency(CurrencyType _type, long num)
    {
        // A zero amount returns before any write and without raising OnCurrencyRefresh.
        if (num == 0)
            return;

        switch (_type)
        {
            case CurrencyType.Gold:
                {
                    gold += num;
                    PlayerPrefs.SetString(Key_MergePlaneSuper_GoldNumber, gold.ToString());
                }
                break;
            case CurrencyType.Jewel:
                {
                    jewel += num;
                    PlayerPrefs.SetString(Key_MergePlaneSuper_JewelNumber, jewel.ToString());
                }
                break;
            case CurrencyType.BoxKey:
                {
                    boxKey += num;
                    // Box keys are capped at 3 after adding: holding 2 and adding 2 gives 4, which
                    // is stored as 3.
                    boxKey = (long)Mathf.Min(boxKey, 3);
                    PlayerPrefs.SetString(Key_MergePlaneSuper_BoxKeyNumber, boxKey.ToString());
                }
                break;
            default:
                break;
        }

        if (OnCurrencyRefresh != null)
        {
            OnCurrencyRefresh();
        }
    }

    /// <summary>
    /// 消耗货币
    /// </summary>
    public bool SpendCurrency(CurrencyType _type, long num)
    {
        switch (_type)
        {
            case CurrencyType.Gold:
                {
                    // A spend goes ahead only when the balance covers it; with gold at 1500,
                    // spending 1600 returns false and leaves the balance untouched.
                    if (gold >= num)
                    {
                        AddCurrency(_type, -num);
                    }
                    else
                    {
                        return false;
                    }
                }
                break;
            case CurrencyType.Jewel:
                {
                    if (jewel >= num)
                    {
                        AddCurrency(_type, -num);
                    }
                    else
                    {
                        return false;
                    }
                }
                break;
            case CurrencyType.BoxKey:
                {
                    if (boxKey >= num)
                    {
                        AddCurrency(_type, -num);
                    }
                    else
                    {
                        return false;
                    }
                }
                break;
            default:
                break;
        }

        // Types not matched above reach here and report success without changing anything.
        return true;
    }
}
