/*
 * Computes offline gold from the time since a saved timestamp, shows it, and pays it once, either
 * directly or doubled after a rewarded ad. OnEnable works out the amount and subscribes the ad
 * callback, and OnDisable unsubscribes it. Both claim paths end in GetOffLineEarning, which adds
 * the gold and hides the dialog.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class OffLineDlg : MonoBehaviour
{
    public DlgAction dlgAction;

    [Header("离线收益金币数")]
    public Text numberText;

    public Sprite goldIcon;

    private int secondsNum;
    private long totalEarning;

    private void OnEnable()
    {
        dlgAction.Show();
        var lastTimeStr = PlayerPrefs.GetString(Common.Key_OffLineEarning);
        var span = DateTime.Now - DateTime.Parse(lastTimeStr);
        // Elapsed time is capped at 24 hours, which is 86400 seconds.
        if (span.TotalHours > 24)
            secondsNum = 24 * 60 * 60;
        else
            secondsNum = (int)span.TotalSeconds;
        // Multiplying before dividing keeps precision: a rate of 12 over one hour gives 12*3600/6
        // = 7200.
        totalEarning = PlaneMergeMgr.Instance.TotalGoldEarning() * secondsNum / 6;
        numberText.text = Common.ConvertIntToString(totalEarning);
        if(totalEarning == 0)
        	GetComponent<NewUIDlg>().Hide();
        AdControl.Instance.eventDic.RegistEvent(EventCode.OffLineDouble, CallBackForAndroid);
    }

    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.OffLineDouble, CallBackForAndroid);
    }

    public void Btn_OnGetClick()
    {
        GetOffLineEarning();
    }

    public void Btn_OnVedioGetClick()
    {
        AdControl.Instance.ShowAd(AdLocation.OffLineDouble, CallBackForAndroid);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip);
    }

    void CallBackForAndroid(bool isSuccess)
    {
        if (!isSuccess) return;

        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        // Only a successful ad reaches here, and it pays double.
        GetOffLineEarning(2);
    }

    void GetOffLineEarning(int multiple = 1)
    {
        CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, totalEarning * multiple);
        // Doubled rewards show a tip instead of the coin animation.
        if (multiple == 1)
        {
            UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Gold);
        }
        else
        {
            UIMgr.Instance.ShowTip(UITipId.VedioHintTip, Params.Factory.Create(new VedioAwardInfo(goldIcon, "金币收益x" + Common.ConvertIntToString(totalEarning * multiple), VedioAwardType.Gold)));
        }
        dlgAction.Hide(false);
    }

}
