/*
 * Runs a lucky-wheel dialog where each spin is paid either with 5 jewels or with a watched ad, and
 * an ad spin uses up one of the free spins kept in PlayerPrefs. Each spin is a coroutine that
 * draws a weighted random reward, turns the wheel along an animation curve onto that reward's
 * 60-degree sector, grants the reward and shows an award tip. The isTurnAround flag stays raised
 * for the whole coroutine, so every button handler ignores clicks meanwhile. When the free count
 * reaches zero a shared timer is started, and Update shows that timer's remaining time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnTableDlg : MonoBehaviour
{
    [Header("免费次数")]
    public Text freeNumText;
    [Header("恢复时间")]
    public Text timeText;

    [Header("转盘")]
    public Transform aroundTrans;
    [Header("奖励信息")]
    public List<TurnTableAwardInfo> infoList;
    [Header("转动曲线")]
    public AnimationCurve curves;

    /// <summary>
    /// True from the start of a spin coroutine to its end; every click handler returns early while
    /// it is set.
    /// </summary>
    private bool isTurnAround = false;
    /// <summary>
    /// Reward entry passed to the award tip; replaced by an empty entry at the start of each spin.
    /// </summary>
    private TurnTableAwardInfo curInfo = null;
    private TurnTableAwardType curType;

    /// <summary>
    /// Free spins left, cached from PlayerPrefs by Refresh and decremented by the ad callback.
    /// </summary>
    private int curTurnTimes = 0;
    private float timerForTurn = 0;

    #region 界面生命周期

    private void OnEnable()
    {
        GetComponent<DlgAction>().Show();
        Refresh();

        // The same callback is also passed to ShowAd; it is registered here and removed in
        // OnDisable, so it only receives this event while the dialog is enabled.
        AdControl.Instance.eventDic.RegistEvent(EventCode.LucyWheel, VedioCallBack);
    }

    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.LucyWheel, VedioCallBack);
    }

    private void Update()
    {
        ShowCountDownTime();

        // Pressing P runs the same path as the watch-ad button.
        if (Input.GetKeyDown(KeyCode.P))
        {
            Btn_OnBuyForVedioClick();
        }
    }

    #endregion

    #region 刷新界面

    /// <summary>
    /// 恢复时间
    /// </summary>
    private void ShowCountDownTime()
    {
        // The countdown only shows while no free spins remain; otherwise the text stays at the
        // full three minutes.
        if (curTurnTimes == 0)
        {
            // If the timer is not running, the text keeps whatever it last showed.
            if (TimerMgr.Instance.JudgeStateOfTimer(Common.turnTableStr))
            {
                timerForTurn = TimerMgr.Instance.GetCurTimerSeconds(Common.turnTableStr);
                if (timerForTurn > 0)
                {
                    // Seconds are split into minutes and seconds, e.g. 125 seconds shows "02:05".
                    timeText.text = string.Format("{0:D2}:{1:D2}",
                        (int)timerForTurn / 60, (int)timerForTurn % 60);
                }
                else
                {
                    timeText.text = "03:00";
                }
            }
        }
        else
        {
            timeText.text = "03:00";
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void Refresh()
    {
        // The count is stored as a string; an absent key yields one free spin.
        curTurnTimes = int.Parse(PlayerPrefs.GetString(Common.Key_TurnTableNumber, "1"));
    }

    #endregion

    #region 旋转

    /// <summary>
    /// 转盘过程
    /// </summary>
    private IEnumerator TurnTableRuning()
    {
        curInfo = new TurnTableAwardInfo();
        isTurnAround = true;

        yield return null;
        // Integer Range excludes 100, so each value 0 to 99 is one percent: 30% double earning, 2%
        // four-hour, 35% four planes, 2% jewels, 30% five-times, and 1% one-day (only 99).
        int randomNumber = UnityEngine.Random.Range(0, 100);
        if (randomNumber < 30)
        {
            curType = TurnTableAwardType.DoubleEarningAdd;
        }
        else if (randomNumber < 32)
        {
            curType = TurnTableAwardType.FourHourEarning;
        }
        else if (randomNumber < 67)
        {
            curType = TurnTableAwardType.FourPlane;
        }
        else if (randomNumber < 69)
        {
            curType = TurnTableAwardType.TwentyJewel;
        }
        else if (randomNumber < 99)
        {
            curType = TurnTableAwardType.FiveMultipleEarning;
        }
        else
        {
            curType = TurnTableAwardType.OneDayEarning;
        }
        // Five full turns plus 60 degrees per reward sector, e.g. FourPlane ends at 1800 + 120 =
        // 1920 degrees.
        int localAngles = 360 * 5;
        switch (curType)
        {
            case TurnTableAwardType.None:
                break;
            case TurnTableAwardType.DoubleEarningAdd:
                localAngles += 0;
                break;
            case TurnTableAwardType.FourHourEarning:
                localAngles += 60;
                break;
            case TurnTableAwardType.FourPlane:
                localAngles += 60 * 2;
                break;
            case TurnTableAwardType.TwentyJewel:
                localAngles += 60 * 3;
                break;
            case TurnTableAwardType.FiveMultipleEarning:
                localAngles += 60 * 4;
                break;
            case TurnTableAwardType.OneDayEarning:
                localAngles += 60 * 5;
                break;
            default:
                break;
        }

        // Reset to zero so the rotation from 0 to localAngles lands on the chosen sector whatever
        // angle the previous spin ended at.
        aroundTrans.localEulerAngles = Vector3.zero;
        float totalTime = 3;
        float curTime = 0;
        float curLocalAngles = 0;
        yield return new WaitForSeconds(0.30f);
        // Over 3 seconds the curve maps normalized time to a fraction of the target angle; curTime
        // is clamped so the last evaluation is at 1, and the loop ends once within one degree.
        while (Mathf.Abs(curLocalAngles - localAngles) > 1)
        {
            curTime += Time.deltaTime;
            curTime = Mathf.Min(curTime, totalTime);
            curLocalAngles = curves.Evaluate(curTime / totalTime) * localAngles;

            aroundTrans.rotation = Quaternion.Euler(Vector3.forward * curLocalAngles);

            yield return null;
        }
        // Snaps to the exact angle to remove the leftover error of up to one degree.
        aroundTrans.rotation = Quaternion.Euler(Vector3.forward * localAngles);

        // The first entry whose type matches wins; with no match curInfo stays the empty entry
        // created at the start.
        for (int index = 0; index < infoList.Count; index++)
        {
            if (infoList[index].type == curType)
            {
                curInfo = infoList[index];
                break;
            }
        }

        yield return new WaitForSeconds(0.5f);
        // The reward is granted before the tip, and the flag is cleared only after both.
        TurnAwardGrant();
        UIMgr.Instance.ShowTip(UITipId.AwardTip, Params.Factory.Create(curInfo));
        isTurnAround = false;
    }

    /// <summary>
    /// 旋转奖励
    /// </summary>
    private void TurnAwardGrant()
    {
        // Per-second gold earning; gold rewards multiply it by seconds, e.g. 10 per second gives
        // 10 * 4 * 3600 = 144000 for four hours.
        long totalEarning = PlaneMergeMgr.Instance.TotalGoldEarning();
        switch (curType)
        {
            case TurnTableAwardType.None:
                break;
            case TurnTableAwardType.DoubleEarningAdd:
                // Double earning and five-times earning only raise their event here; no currency
                // is added directly.
                if (AdvertiseMgr.Instance.OnTurnTableAddSpeedEvent != null)
                {
                    AdvertiseMgr.Instance.OnTurnTableAddSpeedEvent();
                }
                break;
            case TurnTableAwardType.FourHourEarning:
                if (AdvertiseMgr.Instance.OnTurnTableFourHourEvent != null)
                {
                    AdvertiseMgr.Instance.OnTurnTableFourHourEvent();
                }
                CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, totalEarning * 4 * 3600);
                break;
            case TurnTableAwardType.FourPlane:
                if (AdvertiseMgr.Instance.OnTurnTableFourPlaneEvent != null)
                {
                    AdvertiseMgr.Instance.OnTurnTableFourPlaneEvent();
                }
                AirBoxMgr.Instance.VedioAddAirBox(AirBoxType.AirDropBox);
                break;
            case TurnTableAwardType.TwentyJewel:
                if (AdvertiseMgr.Instance.OnTurnTableTwentyJewelEvent != null)
                {
                    AdvertiseMgr.Instance.OnTurnTableTwentyJewelEvent();
                }
                CurrencyMgr.Instance.AddCurrency(CurrencyType.Jewel, 20);
                break;
            case TurnTableAwardType.FiveMultipleEarning:
                if (AdvertiseMgr.Instance.OnTurnTableFiveEarningEvent != null)
                {
                    AdvertiseMgr.Instance.OnTurnTableFiveEarningEvent();
                }
                break;
            case TurnTableAwardType.OneDayEarning:
                if (AdvertiseMgr.Instance.OnTurnTableOneDayEvent != null)
                {
                    AdvertiseMgr.Instance.OnTurnTableOneDayEvent();
                }
                CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, totalEarning * 24 * 3600);
                break;
            default:
                break;
        }
    }

    #endregion

    #region 点击事件 - 轮盘按钮事件
    /// <summary>
    /// 点击显示信息按钮
    /// </summary>
    public void Btn_OnShowInfoClick()
    {
        if (isTurnAround)
        {
            return;
        }
        UIMgr.Instance.ShowTip(UITipId.TurnTableInfoTip, null);
    }

    /// <summary>
    /// 点击钻石购买按钮
    /// </summary>
    public void Btn_OnBuyForJewelClick()
    {
        if (isTurnAround)
        {
            return;
        }

        // Costs 5 jewels; the spin starts only if the purchase succeeds and leaves the free-spin
        // count untouched.
        ExpendMgr.Instance.Buy(CurrencyType.Jewel, 5, (isSuccess) =>
        {
            if (isSuccess)
            {
                StartCoroutine(TurnTableRuning());
            }
            else
            {
                UIEffectMgr.Instance.CreateShowTipText("钻石不足!");
            }
        });
    }

    /// <summary>
    /// 点击观看视频按钮
    /// </summary>
    public void Btn_OnBuyForVedioClick()
    {
        if (isTurnAround)
        {
            return;
        }

        // Zero left means the countdown is running, so no ad is offered.
        if (curTurnTimes <= 0)
        {
            UIEffectMgr.Instance.CreateShowTipText("请等待倒计时结束!");
            return;
        }
        AdControl.Instance.ShowAd(AdLocation.LucyWheel, VedioCallBack);
        // A waiting tip is shown while the ad plays.
        UIMgr.Instance.ShowTip(UITipId.WaitingTip, null);
    }

    /// <summary>
    /// 视频回调
    /// </summary>
    private void VedioCallBack(bool isSuccess)
    {
        // A failed ad grants nothing and keeps the count.
        if (!isSuccess)
        {
            return;
        }
        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        // StartCoroutine runs the spin up to its first yield here, so isTurnAround is already true
        // before the count is updated.
        StartCoroutine(TurnTableRuning());

        curTurnTimes--;
        PlayerPrefs.SetString(Common.Key_TurnTableNumber, curTurnTimes.ToString());
        // Reaching zero starts the restore timer that ShowCountDownTime reads.
        if (curTurnTimes <= 0)
        {
            MainWindow.Instance.OpenTurnTableTimer();
        }
        MainWindow.Instance.TurnFreeHintRefresh();
        // Rereads the value just written, keeping the cache equal to PlayerPrefs.
        Refresh();
    }
    #endregion

    #region 点击事件 - 台子按钮事件
    /// <summary>
    /// 点击隐藏按钮
    /// </summary>
    public void Btn_OnHideClick()
    {
        if (isTurnAround)
        {
            return;
        }
        // Closing is blocked mid-spin; after hiding, the first-finished-task guide condition is
        // checked.
        GetComponent<DlgAction>().Hide(false);
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }
    #endregion
}
