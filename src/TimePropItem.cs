/*
 * Shows one entry's jewel price and gold reward and handles its purchase. The dialog sets type and
 * amounts before calling Refresh. The buy button passes the jewel price to ExpendMgr; on success
 * it credits goldNum gold, shows a tip and an animation, and sends a statistic chosen by propType.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TimePropItem : MonoBehaviour {
    [Header("时间收益类型")]
    public TimePropType propType;
    [HideInInspector]
    public int jewelNum;
    [HideInInspector]
    public long goldNum;
    [Header("收益图标")]
    public Image icon;
    [Header("标题1")]
    public Text messageText_1;
    [Header("标题2")]
    public Text messageText_2;
    [Header("钻石Text")]
    public Text jewelText;
    [Header("金币Text")]
    public Text goldText;

    public void Refresh() {
        jewelText.text = Common.ConvertIntToString(jewelNum);
        goldText.text = Common.ConvertIntToString(goldNum);
    }

    public void Btn_OnBuyEarningClick() {
        // The result arrives through the callback, and the gold credited is the amount set when
        // the dialog last refreshed this entry, not recomputed at purchase.
        ExpendMgr.Instance.Buy(CurrencyType.Jewel, jewelNum, delegate (bool isSuccess) { 
            if (isSuccess) {
                CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, goldNum);
                UIEffectMgr.Instance.CreateShowTipText("购买成功!");
                UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Gold);
                // A type with no case here, such as None, still credits gold but sends no
                // statistic.
                switch (propType) {
                    case TimePropType.FourHourEarning:
                        StatisticsData.Instance.SendData(StatisticsID.TimerProp_4h);
                        break;
                    case TimePropType.OnDayEarning:
                        StatisticsData.Instance.SendData(StatisticsID.TimerProp_1d);
                        break;
                    case TimePropType.TwoDayEarning:
                        StatisticsData.Instance.SendData(StatisticsID.TimerProp_2d);
                        break;
                }
            } else {
                UIEffectMgr.Instance.CreateShowTipText("钻石不足!");
            }
        });
    }
}
