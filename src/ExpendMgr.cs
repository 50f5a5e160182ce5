/*
 * Lazily created singleton that spends currency for a purchase and reports through a callback.
 */
using UnityEngine;

public class ExpendMgr
{
    static ExpendMgr _instance;
    public static ExpendMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ExpendMgr();
            }

            return _instance;
        }
    }


    public void Buy(CurrencyType type, long num, System.Action<bool> cb)
    {
        // The callback runs at once with the spend result; a null cb throws.
        bool isSpend = CurrencyMgr.Instance.SpendCurrency(type, num);
        cb(isSpend);
    }
}
