/*
 * Drives the main menu window. It shows the level, gold, jewel and earning-rate figures, hint
 * badges, the key container and the free airdrop box, and opens dialogs through UIMgr when its
 * buttons are pressed. OnEnable builds or reactivates a show stand parented under Launch.Instance,
 * subscribes Refresh to currency changes, and arms the airdrop and turntable timers. OnDisable
 * hides the stand and unsubscribes, so the two must stay paired. Refresh recomputes every badge
 * and calls CurrencyRefresh, which restarts two counting coroutines that walk the shown gold and
 * jewel values from beforeGold and beforeJewel toward the current totals.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainWindow : MonoBehaviour
{

    [Header("关卡等级")]
    public Text levelText;
    [Header("金币数量")]
    public Text goldText;
    [Header("金币图标")]
    public Image goldImage;
    [Header("金币生成速率")]
    public Text createGoldText;
    [Header("钻石数量")]
    public Text jewelText;
    [Header("钻石图标")]
    public Image jewelImage;
    [Header("展示台")]
    public GameObject showStandGo;
    [Header("加速生成速率")]
    public Text addSpeedText;
    [Header("收益速率")]
    public Text earningText;
    [Header("感叹号提示")]
    public GameObject hintGameobject;
    [Header("免费转盘提醒")]
    public GameObject turnHintGameObject;
    [Header("免费转盘_明")]
    public GameObject turnHintGo;
    [Header("购买按键灰色底")]
    public GameObject grayImageGo;
    [Header("免费空投箱预设")]
    public GameObject airdropBox_free;
    [Header("免费空投箱父节点")]
    public Transform airDropBoxParent;
    [Header("满级试用提示")]
    public GameObject maxLevelTestGo;
    [Header("目录")]
    private TaskOptions _taskOptions;
    [Header("红点提示_签到")]
    public GameObject signInRedPoint;
    [Header("空投包剩余")]
    public GameObject airPlaneGo;
    [Header("空投包剩余数量")]
    public Text airPlaneNumberText;
    [Header("钥匙列表")]
    public GameObject[] keyGoArray;
    [Header("蒙版")]
    public GameObject maskGo;
    [Header("蒙版_2")]
    public GameObject maskGo_2;
    [Header("隐藏列表")]
    public GameObject[] hideGoArray;
    [Header("转盘")]
    public GameObject btn_turn;

    /// <summary>
    /// Show stand instance created on the first OnEnable and reused afterwards; every stand call
    /// checks it for null because it does not exist before that point.
    /// </summary>
    private GameObject _showStand;

    /// <summary>
    /// Gold value currently displayed, which can lag behind the real total; GoldNumberCorotinue
    /// advances it frame by frame, and the next run starts from wherever the last one stopped.
    /// </summary>
    private long beforeGold;
    private long beforeJewel;
    private Coroutine goldCoroutine;
    private Coroutine jewelCoroutine;
    private Animation _animation;
    private float curRefreshTime;
    /// <summary>
    /// Seconds between periodic counter refreshes in Update; curRefreshTime accumulates frame time
    /// against this value.
    /// </summary>
    private readonly float totalRefreshTime = 3;
    /// <summary>
    /// Delay in seconds before GoToGoldDlgWayCorotinue opens its target dialog.
    /// </summary>
    private readonly float intervalT = 1;
    private int freeTurnTimes;
    /// <summary>
    /// Set in Awake to the latest MainWindow so other code can reach it statically.
    /// </summary>
    public static MainWindow Instance;
    /// <summary>
    /// Static count of game starts, beginning at 1 and raised by Btn_OnStartGameClick; OnEnable
    /// shows an interstitial when it is a multiple of 3. Example: after two starts it is 3, so the
    /// next return to this window past level 5 shows the ad.
    /// </summary>
    public static int startNum = 1;
    /// <summary>
    /// Currently spawned free airdrop box, or null; a non-null value blocks spawning a second box.
    /// </summary>
    private GameObject airdropGo;

    private void Awake()
    {
        Instance = this;

        _animation = GetComponent<Animation>();
        _taskOptions = GetComponentInChildren<TaskOptions>();
        // Both masks start hidden; KeyContainerControl and GoToGoldDlgWayCorotinue switch maskGo
        // on only while their sequences run.
        maskGo.SetActive(false);
        maskGo_2.SetActive(false);
    }

    private void OnEnable()
    {
        if (SceneManager.Instance.CurLevel>5&&startNum%3==0)//插屏
        {
            AdControl.Instance.ShowAd(AdLocation.FullScreenVideo,callBack);
        }

        if (SoundSys.Instance != null)
        {
            SoundSys.Instance.StopBGMusic();
        }

        // The stand is instantiated once under Launch.Instance at the origin and unit scale, and
        // later enables only reactivate it. Either way it is set to the highest unlocked plane
        // without the swap effect.
        if (_showStand == null)
        {
            GameObject go = Instantiate(showStandGo, Launch.Instance.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            _showStand = go;

            ChangePlaneMaterial(PlaneMergeMgr.Instance.GetMaxUnlockLevel, false);
        }
        else
        {
            _showStand.SetActive(true);
            ChangePlaneMaterial(PlaneMergeMgr.Instance.GetMaxUnlockLevel, false);
        }

        // Subscribed here and removed in OnDisable, so each enable adds exactly one handler.
        CurrencyMgr.Instance.OnCurrencyRefresh += Refresh;

        levelText.text = SceneManager.Instance.CurLevel.ToString();
        // Seeding the displayed values with the current totals makes the Refresh below set the
        // text at once instead of counting from old values.
        beforeGold = CurrencyMgr.Instance.GetGold;
        beforeJewel = CurrencyMgr.Instance.GetJewel;
        Refresh();

        // If the airdrop timer is not running yet, a new 60-second one is added; otherwise the
        // existing timer is kept and the same callback is passed to ReRigisterEvent. The turntable
        // timer below follows the same pattern with 180 seconds.
        if (!TimerMgr.Instance.JudgeStateOfTimer(Common.airDropBoxStr))
        {
            TimerMgr.Instance.AddTimerItem(Common.airDropBoxStr, 60, () =>
            {
                ShowAirdropBox_Free_AD();
            });
        }
        else
            TimerMgr.Instance.ReRigisterEvent(Common.airDropBoxStr, () =>
            {
                ShowAirdropBox_Free_AD();
            });

        if (!TimerMgr.Instance.JudgeStateOfTimer(Common.turnTableStr))
        {
            TimerMgr.Instance.AddTimerItem(Common.turnTableStr, 180, () =>
            {
                ShowTurnTableHint();
            });
        }
        else
            TimerMgr.Instance.ReRigisterEvent(Common.turnTableStr, () =>
            {
                ShowTurnTableHint();
            });

        TurnFreeHintRefresh();

        // A pending trial of a higher plane is cancelled on return: the flag is cleared, and both
        // the stand and PlaneMergeMgr go back to the highest unlocked level.
        if (AdvertiseMgr.Instance.GetUseTryPlaneState)
        {
            int maxLevel = PlaneMergeMgr.Instance.GetMaxUnlockLevel;
            AdvertiseMgr.Instance.SetFreeUsePlaneState(false);
            ShowStand.Instance.ReplacePlaneMode(maxLevel, false);
            PlaneMergeMgr.Instance.SwitchPlane(maxLevel);
        }

        JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);

        if (SceneManager.Instance.CurLevel > 5)
        {
            JudgeGuideStageCondition(GuideStageType.TimeProp);
        }

        //隐藏节点
        for (int i = 0; i < hideGoArray.Length; i++)
        {
            // Nodes in hideGoArray are visible only once the guide has reached Finish.
            hideGoArray[i].SetActive(GuideMgr.Instance.GetGuideSate == GuideStep.Finish);
        }
    }

    private void OnDisable()
    {
        if (_showStand != null)
            _showStand.SetActive(false);
        CurrencyMgr.Instance.OnCurrencyRefresh -= Refresh;
        UIEffectMgr.Instance.DestroyEffect(EffectNode.MainWindow);
    }

    void Start()
    {
        KeyContainerControl();
    }

    private void Update()
    {
        // Pressing C spawns a free airdrop box through the same checks the timer uses.
        if (Input.GetKeyDown(KeyCode.C))
        {
            ShowAirdropBox_Free_AD();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Adds TotalGoldEarning multiplied by 18000 (5 × 60 × 60); the same A key also opens
            // the task options further down in this frame.
            CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, PlaneMergeMgr.Instance.TotalGoldEarning() * 5 * 60 * 60);
        }

        // The labels mirror the two EarningMgr boosts every frame; Refresh applies the same boosts
        // to the earning figure.
        if (EarningMgr.Instance.IsAddSpeedEarning())
        {
            addSpeedText.text = "x200%";
        }
        else
        {
            addSpeedText.text = "x100%";
        }

        if (EarningMgr.Instance.IsFiveMultipleEarning())
        {
            earningText.text = "x500%";
        }
        else
        {
            earningText.text = "x100%";
        }

        // Subtracting the period instead of resetting keeps the leftover time, so refreshes stay
        // about three seconds apart even when a frame overshoots.
        if (curRefreshTime >= totalRefreshTime)
        {
            CurrencyRefresh();
            curRefreshTime -= totalRefreshTime;
        }
        curRefreshTime += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.A))
        {
            OpenTaskOptions();
        }
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            // Adds three keys and opens the lucky draw dialog directly.
            CurrencyMgr.Instance.AddCurrency(CurrencyType.BoxKey, 3);
            UIMgr.Instance.ShowDlg(UIDlgId.LuckDrawDlg);
        }
    }

    IEnumerator GoldNumberCorotinue(long targetGold)
    {
        goldText.text = Common.ConvertIntToString(beforeGold);

        // The gap is split into about 30 steps, one per frame. Example: going from 100 to 1000
        // gives a step of 30, while a gap of 10 gives 0.33, whose whole part is 0, so the step
        // becomes 1 and the count takes 10 frames. A negative gap counts down the same way.
        double step = (targetGold - beforeGold) / 30d;
        if (Mathf.Abs((long)step) < 1)
        {
            step = step > 0 ? 1 : -1;
        }

        // The icon pulse plays only when the value actually changes; resetting the scale first
        // stops an interrupted pulse from leaving the icon enlarged.
        if (beforeGold != targetGold)
        {
            goldImage.rectTransform.localScale = Vector3.one;
            Sequence _sequence = DOTween.Sequence();
            _sequence.Append(goldImage.rectTransform.DOScale(1.2f, 0.1f));
            _sequence.Append(goldImage.rectTransform.DOScale(0.9f, 0.1f));
            _sequence.Append(goldImage.rectTransform.DOScale(1.2f, 0.1f));
            _sequence.Append(goldImage.rectTransform.DOScale(1f, 0.1f));
        }

        while (beforeGold != targetGold)
        {
            // When the remaining gap is no larger than a step, the value snaps to the target
            // instead of overshooting it.
            if (Mathf.Abs(targetGold - beforeGold) > Mathf.Abs((long)step))
            {
                beforeGold += (long)step;
            }
            else
            {
                beforeGold = targetGold;
            }

            goldText.text = Common.ConvertIntToString(beforeGold);

            // Yielding a plain number waits one frame, as any yield that is not a Unity
            // instruction does.
            yield return Time.deltaTime;
        }
    }

    IEnumerator JewelNumberCorotinue(long targetJewel)
    {
        jewelText.text = Common.ConvertIntToString(beforeJewel);

        // Same step rule as gold, except a gap of exactly zero gives +1; the loop does not run in
        // that case.
        double step = (targetJewel - beforeJewel) / 30d;
        if (Mathf.Abs((long)step) < 1)
        {
            step = step >= 0 ? 1 : -1;
        }
        if (beforeJewel != targetJewel)
        {
            jewelImage.rectTransform.localScale = Vector3.one;
            Sequence _sequence = DOTween.Sequence();
            _sequence.Append(jewelImage.rectTransform.DOScale(1.2f, 0.1f));
            _sequence.Append(jewelImage.rectTransform.DOScale(0.9f, 0.1f));
            _sequence.Append(jewelImage.rectTransform.DOScale(1.2f, 0.1f));
            _sequence.Append(jewelImage.rectTransform.DOScale(1f, 0.1f));
        }

        while (beforeJewel != targetJewel)
        {
            if (Mathf.Abs(targetJewel - beforeJewel) > Mathf.Abs((long)step))
            {
                beforeJewel += (long)step;
            }
            else
            {
                beforeJewel = targetJewel;
            }

            jewelText.text = Common.ConvertIntToString(beforeJewel);

            yield return Time.deltaTime;
        }
    }

    /// <summary>
    /// Stopping the running counter before starting a new one keeps two coroutines from moving
    /// beforeGold at the same time; the new one continues from the value already shown.
    /// </summary>
    void CurrencyRefresh()
    {
        if (goldCoroutine == null)
        {
            goldCoroutine = StartCoroutine(GoldNumberCorotinue(CurrencyMgr.Instance.GetGold));
        }
        else
        {
            StopCoroutine(goldCoroutine);
            goldCoroutine = StartCoroutine(GoldNumberCorotinue(CurrencyMgr.Instance.GetGold));
        }

        if (jewelCoroutine == null)
        {
            jewelCoroutine = StartCoroutine(JewelNumberCorotinue(CurrencyMgr.Instance.GetJewel));
        }
        else
        {
            StopCoroutine(jewelCoroutine);
            jewelCoroutine = StartCoroutine(JewelNumberCorotinue(CurrencyMgr.Instance.GetJewel));
        }
    }

    public void Refresh()
    {
        // The shown rate applies both boosts multiplicatively: a base of 50 becomes 100 with the
        // speed boost and 500 with both.
        long earning = PlaneMergeMgr.Instance.TotalGoldEarning();

        if (EarningMgr.Instance.IsAddSpeedEarning())
        {
            earning *= 2;
        }
        if (EarningMgr.Instance.IsFiveMultipleEarning())
        {
            earning *= 5;
        }

        createGoldText.text = Common.ConvertIntToString(earning);

        bool isFinish = false;
        // Scans tasks 1 to 11 and stops at the first one that is shown but not fully claimed.
        // isFinish is true only if such a task exists, because a scan that runs to the end leaves
        // it at the last task's false result.
        for (int i = 1; i < 12; ++i)
        {
            bool isShow = TaskMgr.Instance.ShowTaskNumber(i, out _);
            bool isAllClaimed = TaskMgr.Instance.IsFinishTask(i);
            isFinish = isShow && !isAllClaimed;

            if (isShow && !isAllClaimed)
            {
                break;
            }
        }
        SetHintActive(isFinish);

        // The gray cover appears on the buy button when PlaneMergeMgr reports that gold is not
        // enough.
        grayImageGo.SetActive(!PlaneMergeMgr.Instance.IsEnoughGold());

        levelText.text = SceneManager.Instance.CurLevel.ToString();
        // During the first two guide steps the label is forced to 1, whatever the stored level is.
        if (GuideMgr.Instance.GetGuideSate == GuideStep.One_FirstPlayGame ||
            GuideMgr.Instance.GetGuideSate == GuideStep.Two_PlayGame)
        {
            levelText.text = "1";
        }

        maxLevelTestGo.SetActive(AdvertiseMgr.Instance.IsShowMaxLevelPlane());

        CurrencyRefresh();
        // While the max-level trial offer is visible, the matching guide hint is requested too.
        if (AdvertiseMgr.Instance.IsShowMaxLevelPlane())
        {
            JudgeGuideStageCondition(GuideStageType.HightPlaneTest);
        }

        signInRedPoint.SetActive(!SignInMgr.Instance.GetState);

        // The remaining airdrop count is always written, but its container shows only when the
        // count is above zero.
        airPlaneNumberText.text = AirBoxMgr.Instance.GetAirBoxNumber().ToString();
        if (AirBoxMgr.Instance.GetAirBoxNumber() > 0)
        {
            airPlaneGo.SetActive(true);
        }
        else
        {
            airPlaneGo.SetActive(false);
        }
    }

    public void SetHintActive(bool isShow)
    {
        hintGameobject.SetActive(isShow);
    }

    public void Btn_OnSetClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.SettingDlg);
    }

    /// <summary>
    /// startNum is raised before the game starts, so the next OnEnable sees the new count. In the
    /// first guide step the guidance tip is hidden and the guide advances to Two_PlayGame before
    /// the window switches to Playing.
    /// </summary>
    public void Btn_OnStartGameClick()
    {
        startNum++;
        SceneManager.Instance.StartPlayerGame();

        if (GuideMgr.Instance.GetGuideSate == GuideStep.One_FirstPlayGame)
        {
            UIMgr.Instance.HideTip(UITipId.GuidanceTip);
            GuideMgr.Instance.SetGuideState(GuideStep.Two_PlayGame);
            GuideMgr.Instance.UpdateGuideEvent();
        }

        UIMgr.Instance.ChangeWindow(UIWindowID.Playing);

        StatisticsData.Instance.SendData(StatisticsID.StarFighting);

    }
    /// <summary>
    /// Result handler for the interstitial shown in OnEnable; its body is empty.
    /// </summary>
    private void callBack(bool isSuccess)
    {

    }
    /// <summary>
    /// 点击添加速度进入速度提升状态，如果在添加速度激活后再进入该状态会替代掉原来的状态信息
    /// </summary>
    public void Btn_OnAddSpeedDlgClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.AddSpeedDlg);
    }

    public void ShowSkinDlg()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.SkinDlg);
    }

    public void ShowFeatureDlg()
    {
        StartCoroutine(PlayMainAnimation());
    }

    /// <summary>
    /// Waits one frame, plays the clip forward from 0 together with the stand's forward animation,
    /// then opens FeatureDlg once the clip's full length has passed.
    /// </summary>
    IEnumerator PlayMainAnimation()
    {
        yield return null;

        string animClip = "_main_window";
        _animation[animClip].time = 0;
        _animation[animClip].speed = 1;
        _animation.Play(animClip);

        if (_showStand != null)
        {
            _showStand.GetComponent<ShowStand>().ForwardPlayAnimation();
        }

        yield return new WaitForSeconds(_animation[animClip].clip.length);

        //开启功能页面的动画，再下一帧
        UIMgr.Instance.ShowDlg(UIDlgId.FeatureDlg);
    }


    /// <summary>
    /// 开启功能页面的方法中调用
    /// </summary>
    public void RevertMainAnimation()
    {
        string animClip = "_main_window";

        // Starting at the clip end with speed -1 plays the same clip backward, undoing
        // PlayMainAnimation.
        _animation[animClip].time = _animation[animClip].clip.length;
        _animation[animClip].speed = -1;
        _animation.Play(animClip);

        if (_showStand != null)
        {
            _showStand.GetComponent<ShowStand>().BackPlayAnimation();
        }
    }

    /// <summary>
    /// 外部调用
    /// </summary>
    public void SetRotateStatue(bool _isTouch)
    {
        if (_showStand != null)
        {
            _showStand.GetComponent<ShowStand>().SetTouchActive(_isTouch);
        }
    }

    /// <summary>
    /// 外部调用，更换飞机皮肤
    /// </summary>
    public void ChangePlaneMaterial(int curLevel, bool isPlayEffect = true)
    {
        if (_showStand != null)
        {
            _showStand.GetComponent<ShowStand>().ReplacePlaneMode(curLevel, isPlayEffect);
        }
    }

    /// <summary>
    /// 免费空投箱
    /// </summary>
    void ShowAirdropBox_Free_AD()
    {
        // Only one free box exists at a time, and none appear until the highest unlocked level
        // reaches 6.
        if (airdropGo != null || PlaneMergeMgr.Instance.GetMaxUnlockLevel < 6)
            return;

        airdropGo = Instantiate(airdropBox_free, airDropBoxParent);
        airdropGo.SetActive(true);
    }

    /// <summary>
    /// 打开或关闭免费空投箱
    /// </summary>
    public void OnHandleAirdropBox()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.AirDropBoxDlg);
        // Clearing the reference after destroying the box lets the next timer tick spawn a new
        // one.
        Destroy(airdropGo);
        airdropGo = null;
    }

    public void ReStartCountTime()
    {
        // Removing and then re-adding the timer restarts the 60-second countdown from zero.
        TimerMgr.Instance.RemoveTimerItem(Common.airDropBoxStr);
        TimerMgr.Instance.AddTimerItem(Common.airDropBoxStr, 60, () =>
        {
            ShowAirdropBox_Free_AD();
        });
    }

    /// <summary>
    /// 转盘
    /// </summary>
    public void Btn_OnTurnTableClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.TurnTableDlg);
    }

    /// <summary>
    /// 加速道具
    /// </summary>
    public void Btn_OnTimePropClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.TimePropDlg);
    }

    /// <summary>
    /// 签到
    /// </summary>
    public void Btn_OnSignInClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.SignInDlg);
    }
    /// <summary>
    /// 免费转盘提示开
    /// </summary>
    void ShowTurnTableHint()
    {
        turnHintGameObject.SetActive(true);
        turnHintGo.SetActive(true);

        // Stores one free spin in PlayerPrefs, so TurnFreeHintRefresh still shows the hint after a
        // restart.
        PlayerPrefs.SetString(Common.Key_TurnTableNumber, "1");
    }

    public void TurnFreeHintRefresh()
    {
        // A missing key defaults to "1", so the hint shows; any stored value of 0 or less hides
        // both hint objects.
        freeTurnTimes = int.Parse(PlayerPrefs.GetString(Common.Key_TurnTableNumber, "1"));

        turnHintGameObject.SetActive(freeTurnTimes > 0);
        turnHintGo.SetActive(freeTurnTimes > 0);
    }

    public void OpenTurnTableTimer()
    {
        // Resets the turntable countdown to a fresh 180 seconds.
        TimerMgr.Instance.RemoveTimerItem(Common.turnTableStr);
        TimerMgr.Instance.AddTimerItem(Common.turnTableStr, 180, () =>
        {
            ShowTurnTableHint();
        });
    }

    public void OnApplicationPause(bool pause)
    {
        // Runs only on resume. The stored offline timestamp is parsed and compared with the local
        // clock, and a gap of 3 minutes or more opens the offline dialog. Example: a 5-minute
        // pause gives TotalMinutes of 5, so the dialog shows.
        if (!pause)
        {
            string result = PlayerPrefs.GetString(Common.Key_OffLineEarning);
            TimeSpan _time = DateTime.Now - DateTime.Parse(result);
            if (_time.TotalMinutes >= 3)
            {
                UIMgr.Instance.ShowDlg(UIDlgId.OffLineDlg);
            }
        }
        Debugger.LogError("OnApplicationPause........");
    }

    /// <summary>
    /// 显示或关闭任务
    /// </summary>
    public void OpenTaskOptions()
    {
        _taskOptions.Btn_OnShowOrCloseClick();
    }

    /// <summary>
    /// 某类型任务达成的指引引导条件
    /// </summary>
    /// <param name="_type"></param>
    public void JudgeTaskGuideCondition(GuideStageType _type)
    {
        //先确定引导完成或未达成不会往下走
        bool isFinish = false;
        for (int i = 1; i < 12; ++i)
        {
            bool isShow = TaskMgr.Instance.ShowTaskNumber(i, out _);
            bool isAllClaimed = TaskMgr.Instance.IsFinishTask(i);
            isFinish = isShow && !isAllClaimed;

            if (isShow && !isAllClaimed)
            {
                break;
            }
        }

        // The stage hint is requested only when at least one task is ready, using the same scan as
        // Refresh.
        if (isFinish)
        {
            JudgeGuideStageCondition(_type);
        }
    }

    /// <summary>
    /// 某类型引导的目的条件
    /// </summary>
    public void JudgeGuideStageCondition(GuideStageType _type)
    {
        // A stage already completed, or any guide step before Finish, suppresses the tip;
        // otherwise GuideHintTip receives the stage type as an int.
        if (GuideMgr.Instance.IsFinishGuideStage(_type))
        {
            return;
        }

        if (GuideMgr.Instance.GetGuideSate != GuideStep.Finish)
            return;

        UIMgr.Instance.ShowTip(UITipId.GuideHintTip, Params.Factory.Create((int)_type));
    }

    /// <summary>
    /// 钥匙
    /// </summary>
    public void KeyContainerControl()
    {
        // maskGo stays on through the key animation and is turned off in its callback, or at once
        // when there are no keys.
        maskGo.SetActive(true);
        long keyNumber = CurrencyMgr.Instance.GetBoxKey;
        for (int i = 0; i < keyGoArray.Length; i++)
        {
            keyGoArray[i].transform.localScale = Vector3.one;
            // Keys below the count are shown. Example: with 2 keys, indices 0 and 1 are active,
            // and index 1 is the one animated below.
            keyGoArray[i].SetActive(i < keyNumber);
        }

        if (keyNumber > 0)
        {
            Sequence _sequence = DOTween.Sequence();
            // The newest key grows to triple size over 0.3 s, holds for 0.2 s, then shrinks back
            // over 0.2 s; with three or more keys the lucky draw dialog opens afterwards.
            _sequence.Append(keyGoArray[keyNumber - 1].transform.DOScale(3, 0.3f));
            _sequence.Append(keyGoArray[keyNumber - 1].transform.DOScale(3, 0.2f));
            _sequence.Append(keyGoArray[keyNumber - 1].transform.DOScale(1, 0.2f));
            _sequence.AppendCallback(() =>
            {
                if (keyNumber >= 3)
                {
                    UIMgr.Instance.ShowDlg(UIDlgId.LuckDrawDlg);
                }
                maskGo.SetActive(false);
            });
        }
        else
        {
            maskGo.SetActive(false);
        }
    }

    public void Btn_OnKeyContainerClick()
    {
        // The tip text shows the current key count against a total of 3.
        string str = "钥匙收集中...(现有钥匙:" + CurrencyMgr.Instance.GetBoxKey + "/3)";
        UIMgr.Instance.ShowTip(UITipId.KeyContainerTip, Params.Factory.Create(str));
    }

    public void GoToGoldDlgWay(AdditionalMgr.GoToType _type)
    {
        StartCoroutine(GoToGoldDlgWayCorotinue(_type));
    }

    public IEnumerator GoToGoldDlgWayCorotinue(AdditionalMgr.GoToType _type)
    {
        // Work starts on the next frame. maskGo covers the whole sequence, and OnShowGuideEvent is
        // raised with true before it and false after it.
        yield return null;
        maskGo.SetActive(true);

        if (AdditionalMgr.Instance.OnShowGuideEvent != null)
        {
            AdditionalMgr.Instance.OnShowGuideEvent(_type, true);
        }

        switch (_type)
        {
            case AdditionalMgr.GoToType.None:
                break;

            // TimeProp opens the task options first and waits intervalT before pressing its time
            // prop entry. The other cases just wait intervalT and open their dialog, and None only
            // toggles the mask and the event.
            case AdditionalMgr.GoToType.TimeProp:
                _taskOptions.Btn_OnShowOrCloseClick();
                yield return new WaitForSeconds(intervalT);
                _taskOptions.Btn_OnTimePropClick();
                break;

            case AdditionalMgr.GoToType.EarningAddSpeed:
                yield return new WaitForSeconds(intervalT);
                UIMgr.Instance.ShowDlg(UIDlgId.AddSpeedDlg);
                break;

            case AdditionalMgr.GoToType.Shop:
                yield return new WaitForSeconds(intervalT);
                UIMgr.Instance.ShowDlg(UIDlgId.ShopDlg);
                break;
        }

        if (AdditionalMgr.Instance.OnShowGuideEvent != null)
        {
            AdditionalMgr.Instance.OnShowGuideEvent(_type, false);
        }

        maskGo.SetActive(false);
    }

    /// <summary>
    /// Controls only maskGo_2; maskGo is managed by the key and guide sequences.
    /// </summary>
    public void SetMaskGoActive(bool isShow)
    {
        maskGo_2.SetActive(isShow);
    }
}
