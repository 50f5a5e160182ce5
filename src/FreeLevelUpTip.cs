/*
 * Offers an upgrade from the current plane level to a higher target level in exchange for watching
 * a video ad. The level arrives as a parameter through NewUITip's onParamChange, which fills the
 * icons, names and level texts for both levels. That handler and the ad event callback are
 * registered in OnEnable and removed in OnDisable. The video button starts the ad and a waiting
 * tip. The ad callback and the exit button both hand a level to AdvertiseMgr, hide the dialog and
 * check the first-task guide.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞机等级升级提示
/// </summary>
public class FreeLevelUpTip : MonoBehaviour
{
    public DlgAction dlgAction;

    [Header("高级飞机icon")]
    public Image heighIcon;
    //高级飞机名字
    [Header("高级飞机名字")]
    public Text heighText;
    //高级飞机等级
    [Header("高级飞机等级")]
    public Text heighLevel;
    //初始飞机icon
    [Header("当前飞机icon")]
    public Image curIcon;
    //初始飞机名字
    [Header("当前飞机名字")]
    public Text curText;
    //初始飞机等级
    [Header("当前飞机等级")]
    public Text curLevel;

    private NewUITip tips;
    /// <summary>
    /// The parameter is used both as the displayed plane level and as the key for icon and merge
    /// config lookups.
    /// </summary>
    private int _planeID;//当前战机
    private int targetPlaneLevel;//目标战机

    private void Awake()
    {
        // This is cached in Awake because Awake runs before OnEnable, which subscribes to this
        // component's event.
        tips = gameObject.GetComponent<NewUITip>();
    }

    private void OnEnable()
    {
        dlgAction.Show();
        tips.onParamChange += SetInfoData;
        AdControl.Instance.eventDic.RegistEvent(EventCode.FastBuyFreeUp, VedioCallBack);
        StatisticsData.Instance.SendData(StatisticsID.ShowPlaneLevelUpTip);
    }

    private void OnDisable()
    {
        tips.onParamChange -= SetInfoData;
        AdControl.Instance.eventDic.RemoveEvent(EventCode.FastBuyFreeUp, VedioCallBack);
    }

    /// <summary>
    /// 设置界面数据1为高级飞机,2为当前飞机
    /// </summary>
    private void SetInfoData(Params.Params p)
    {
        // A null parameter changes nothing, so the texts and the levels used by the buttons stay
        // as they were after the last call.
        if (p != null)
        {
            _planeID = p.GetInt();
            // For a parameter of 5, the current side shows "Lv.5" and the other side shows
            // whatever level this returns for 5.
            targetPlaneLevel = PlaneMergeMgr.Instance.CalculateTargetPlaneLevel(_planeID);

            curIcon.sprite = Launch.Instance._planeIconListConfig.GetPlaneIcon(_planeID);
            curText.text = Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(_planeID).name;
            curLevel.text = "Lv." + _planeID;

            heighIcon.sprite = Launch.Instance._planeIconListConfig.GetPlaneIcon(targetPlaneLevel);
            heighText.text = Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(targetPlaneLevel).name;
            heighLevel.text = "Lv." + targetPlaneLevel;
        }
    }

    /// <summary>
    /// 看视频直接升级
    /// </summary>
    public void Btn_OnVedioLevelUpClick()
    {
        AdControl.Instance.ShowAd(AdLocation.FastBuyFreeUp, VedioCallBack);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip, null);
        StatisticsData.Instance.SendData(StatisticsID.ClickPlaneLevelUp);
    }
    /// <summary>
    /// 视频回调
    /// </summary>
    private void VedioCallBack(bool isSuccess)
    {
        // A successful ad applies the target level and counts toward the daily video task. A
        // failed ad applies the current level, the same as exiting.
        if (isSuccess)
        {
            AdvertiseMgr.Instance.OnFastBuyLevelUpEvent(targetPlaneLevel);
            TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        }
        else
        {
            AdvertiseMgr.Instance.OnFastBuyLevelUpEvent(_planeID);
        }
        dlgAction.Hide(false);
        //判断任务引导
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }

    /// <summary>
    /// 直接退出
    /// </summary>
    public void Btn_OnExitClick()
    {
        // Leaving without the ad still applies the current level.
        AdvertiseMgr.Instance.OnFastBuyLevelUpEvent(_planeID);
        dlgAction.Hide(false);
        //判断任务引导
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }
}
