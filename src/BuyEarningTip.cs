/*
 * Shows a purchase tip whose award label is set from a TimePropType passed through the NewUITip's
 * parameter change event. The handler is subscribed while the object is enabled and removed on
 * disable.
 */
using UnityEngine; using System.Collections; using UnityEngine.UI;

public class BuyEarningTip : MonoBehaviour
{
    [Header("奖励名称")]
    public Text awardText;

    // 面板信息
    private NewUITip _tip;         // UITip
    private TimePropType _type;

    private void Awake()
    {
        _tip = GetComponent<NewUITip>();
    }

    private void OnEnable()
    {
        GetComponent<DlgAction>().Show();
        _tip.onParamChange += SetTipInfo;
    }

    private void OnDisable()
    {
        _tip.onParamChange -= SetTipInfo;
    }

    private void SetTipInfo(Params.Params p)
    {
        if (p != null)
        {
            // The parameter's object is cast to TimePropType. Values outside the three listed
            // cases leave the label as it was.
            _type = (TimePropType)p.Getobject();
            switch (_type)
            {
                case TimePropType.FourHourEarning:
                    awardText.text = "4小时飞机收益";
                    break;
                case TimePropType.OnDayEarning:
                    awardText.text = "1天飞机收益";
                    break;
                case TimePropType.TwoDayEarning:
                    awardText.text = "2天飞机收益";
                    break;
            }
        }
    }
}
