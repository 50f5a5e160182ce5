/*
 * Runs the plane-unlock dialog. When enabled, it listens for parameter changes and fills in the
 * plane's icon, name, level and jewel award from the plane ID. Claiming the reward pays the jewels
 * once, or twice after a successful video ad, then closes the dialog and runs guide checks.
 * Subscriptions made in OnEnable are undone in OnDisable, so re-enabling the dialog never adds a
 * second handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnLockTip : MonoBehaviour
{
    public DlgAction dlgAction;

    [Header("飞机图片")]
    public Image planeImage;
    [Header("飞机名字")]
    public Text planeNameText;
    [Header("奖励停机坪")]
    public GameObject awardGo;
    [Header("钻石奖励个数")]
    public Text jewelNumText;
    [Header("合成的低级图片")]
    public Image[] imageArray;
    public Text lvText;
    [Header("飞机合成动画")]
    public GameObject mergeAniGo;

    NewUITip tips;

    int _planeID;
    void Awake()
    {
        tips = GetComponent<NewUITip>();
    }

    void OnEnable()
    {
        // The merge animation stays hidden until SetInfoData receives a non-null parameter.
        mergeAniGo.SetActive(false);
        tips.onParamChange += SetInfoData;
        dlgAction.Show();
        AdControl.Instance.eventDic.RegistEvent(EventCode.UnLocakPlaneDouble, VedioCallBack);
    }

    void OnDisable()
    {
        tips.onParamChange -= SetInfoData;
        AdControl.Instance.eventDic.RemoveEvent(EventCode.UnLocakPlaneDouble, VedioCallBack);
    }
    void Start()
    {

    }

    void Update()
    {
    }

    /// <summary>
    /// With null input nothing changes. For plane 5, the label reads "Lv.5" and every merge image
    /// shows the icon of plane 4, the level below.
    /// </summary>
    private void SetInfoData(Params.Params p)
    {
        if (p != null)
        {
            _planeID = p.GetInt();

            planeImage.sprite = Launch.Instance._planeIconListConfig.GetPlaneIcon(_planeID);
            planeNameText.text = Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(_planeID).name;

            Debugger.LogError("GetInt() == " + _planeID);

            // The award object is shown only when IsFullPlaneVacancy returns false for this plane.
            awardGo.SetActive(!MergeMgr.Instance.IsFullPlaneVacancy(_planeID));

            GetComponent<SkinDlgAnimation>().CalculPercentAndShow(_planeID - 1, Launch.Instance._planeMergeConfig);

            jewelNumText.text = "x" + Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(_planeID).jewelAwardNum;

            for (int i = 0; i < imageArray.Length; i++)
            {
                imageArray[i].sprite = Launch.Instance._planeIconListConfig.GetPlaneIcon(_planeID - 1);
            }
            lvText.text = "Lv." + _planeID;

            mergeAniGo.SetActive(true);
        }

    }

    public void Btn_OnCommonGetClick()
    {
        ChangePlaneMaterial();
    }

    public void Btn_OnVedioAwardClick()
    {
        AdControl.Instance.ShowAd(AdLocation.UnLocakPlaneDouble, VedioCallBack);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip);
    }

    /// <summary>
    /// On success, one unit of daily task progress is counted and the jewels are doubled; on
    /// failure, the normal single reward is still paid.
    /// </summary>
    void VedioCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
            ChangePlaneMaterial(2);
        }
        else
        {
            ChangePlaneMaterial();
        }
    }


    /// <summary>
    /// With a jewelAwardNum of 20, multiple 2 adds 40 jewels. Plane 4 passes both guide checks
    /// below, because it also meets the check for planes 2 and up.
    /// </summary>
    void ChangePlaneMaterial(int multiple = 1)
    {
        int jewelNum = Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(_planeID).jewelAwardNum;
        CurrencyMgr.Instance.AddCurrency(CurrencyType.Jewel, jewelNum * multiple);
        MainWindow.Instance.ChangePlaneMaterial(_planeID, true);


        UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Jewel);

        dlgAction.Hide(false);
        if (_planeID == 4)
        {
            MainWindow.Instance.JudgeGuideStageCondition(GuideStageType.FirstShopBuy);

        }
        if (_planeID >= 2)
        {
            MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
        }
    }
}
