/*
 * Runs the dialog for speeding up coin earnings. Each frame it shows the remaining boost time. It
 * offers two ways to get the boost, spending 20 jewels or watching an ad, and both end in the same
 * reward callback. That callback is registered for the ad event only while the dialog is enabled,
 * so ad results reach it only while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加速收益窗
/// </summary>
public class AddSpeedDlg : MonoBehaviour
{
    public DlgAction dlgAction;
    [Header("加速的时长")]
    public Text timerText;
    [Header("进度条")]
    public Image fillImage;

    public Sprite addSpeedIcon;

    private void OnEnable()
    {
        dlgAction.Show();

        AdControl.Instance.eventDic.RegistEvent(EventCode.AddSpeedEaring, CallBackForAndroid);
    }
    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.AddSpeedEaring, CallBackForAndroid);
    }

    private void Update()
    {
        // Splits the remaining seconds into minutes and seconds, so 125 seconds shows as 02:05.
        timerText.text = string.Format("{0:D2}:{1:D2}", (int)(EarningMgr.Instance.addSpeedTime / 60), (int)(EarningMgr.Instance.addSpeedTime % 60));
    }

    public void OnHide()
    {
        dlgAction.Hide();
    }

    public void Btn_OnJewelAddSpeedClick()
    {
        // Only a successful purchase reaches the shared reward path; a failed one just shows a
        // tip.
        ExpendMgr.Instance.Buy(CurrencyType.Jewel, 20, delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                CallBackForAndroid(isSuccess);
            }
            else
            {
                UIEffectMgr.Instance.CreateShowTipText("钻石不足!");
            }
        });

    }

    public void Btn_OnVedioAddSpeedClick()
    {
        // The waiting tip appears right after the ad request, and the ad result comes back through
        // CallBackForAndroid.
        AdControl.Instance.ShowAd(AdLocation.AddSpeedEaring, CallBackForAndroid);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip);
    }

    private void CallBackForAndroid(bool _isSuccess)
    {
        // A failed result grants nothing and counts no task progress.
        if (!_isSuccess) return;

        EarningMgr.Instance.AddSpeedEarningTime();

        VedioAwardInfo info = new VedioAwardInfo(addSpeedIcon, "金币收益加速", VedioAwardType.None);

        UIMgr.Instance.ShowTip(UITipId.VedioHintTip, Params.Factory.Create(info));

        //看视频得奖励
        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
    }
}
