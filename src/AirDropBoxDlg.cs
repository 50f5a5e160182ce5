/*
 * Shows the air-drop dialog, picks a random reward type each time it opens, and grants that reward
 * when the player pays three jewels or finishes a rewarded video. OnEnable registers VedioCallBack
 * for the AirDropFree event and OnDisable removes it. The same callback is also passed to ShowAd,
 * so the video path ends there. Every success path hands the reward to AdvertiseMgr, hides the
 * dialog and shows a hint for the chosen type.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 空投界面
/// </summary>
public class AirDropBoxDlg : MonoBehaviour
{
    /// <summary>
    /// 本次空投的类型. 每次随机
    /// </summary>
    public AirDropType _airDropType = AirDropType.None;

    [Header("描述")]
    public Text describeText = null;

    private void OnEnable()
    {
        GetComponent<DlgAction>().Show();

        // Unity's integer Random.Range excludes its upper bound, so the cast always receives 1 or
        // 2.
        _airDropType = (AirDropType)Random.Range(1, 3);
        
        AdvertiseMgr.Instance.SetAirDropDlg(_airDropType);

        switch (_airDropType)
        {
            case AirDropType.None:
                break;
            case AirDropType.FourPlane:
                describeText.text = "4辆飞机";
                break;
            case AirDropType.FiveMultipleEarning:
                describeText.text = "5倍金币收益持续60秒";
                break;
            default:
                break;
        }

        // Registering here and removing in OnDisable keeps one registration for each time the
        // dialog is open.
        AdControl.Instance.eventDic.RegistEvent(EventCode.AirDropFree, VedioCallBack);
    }

    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.AirDropFree, VedioCallBack);
    }

    public void Btn_OnGetAwardClick()
    {
        //砖石购买. 
        ExpendMgr.Instance.Buy(CurrencyType.Jewel , 3 , (isSuccess)=> 
        {
            if (isSuccess)
            {
                AdvertiseMgr.Instance.AirDropAwardCB();
                GetComponent<DlgAction>().Hide();
                ShowHint();
                StatisticsData.Instance.SendData(StatisticsID.BuyAirdropBoxByDiamond);
            }
            else
            {
                UIEffectMgr.Instance.CreateShowTipText("钻石不足!");
            }
        });
    }

    /// <summary>
    /// 视频按钮按钮
    /// </summary>
    public void Btn_OnVedioClick()
    {
        AdControl.Instance.ShowAd(AdLocation.AirDropFree, VedioCallBack);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip);
        StatisticsData.Instance.SendData(StatisticsID.BuyAirdropBoxByVedio);
    }

    /// <summary>
    /// On success this grants the award, hides the dialog, shows the hint and adds one to daily
    /// task progress; on failure it only hides the dialog.
    /// </summary>
    private void VedioCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            AdvertiseMgr.Instance.AirDropAwardCB();
            GetComponent<DlgAction>().Hide();
            ShowHint();
            TaskMgr.Instance.UpdateTaskDegreeData_Day(1); 
        }
        else
        {
            GetComponent<DlgAction>().Hide();
        }
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    private void ShowHint()
    {
        UIEffectMgr.Instance.CreateAirDropAwardHint(_airDropType);
    }
}
