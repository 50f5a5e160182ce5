/*
 * Plane-skin browser dialog. On enable it attaches its handlers, builds the scroll items once
 * (later enables only refresh them) and pages to the try-out or current plane. Each page change
 * runs ItemChange, which maps the zero-based page to a plane level one higher and updates texts
 * and buttons. Selecting, or a successful video ad, switches to that level and closes the dialog.
 * curIndex and curItem carry the shown page between these callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 皮肤通用对话框
/// </summary>
public class SkinDlg : MonoBehaviour
{
    public PlaneMergeConfig planeMergeConfig;
    private SkinDlgAnimation dlgAnimation;
    [SerializeField] private List<ScrollPlaneItem> items = new List<ScrollPlaneItem>();
    [SerializeField] private GameObject levelItem;
    [SerializeField] private RectTransform content;
    [SerializeField] private EnhancedScroller scroller;

    [Header("飞机名称")]
    public Text planeName;
    [Header("飞机等级")]
    public Text planeLevel;
    [Header("飞机Icon")]
    public Sprite[] icons;
    [SerializeField] GameObject infoGo;
    [SerializeField] GameObject btnEnterGo;
    [SerializeField] GameObject lockGo;
    [SerializeField] GameObject vedioBtnGo;//免费体验
    [SerializeField] GameObject curTextGo;//当前飞机
    private Transform moveObject;
    private ScrollPlaneItem curItem;
    /// <summary>
    /// Zero-based scroller page. The plane level acted on is curIndex + 1.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// Guards InitItemInfo so the items are instantiated only on the first enable.
    /// </summary>
    private bool isCreate;
    private void Awake()
    {
        dlgAnimation = GetComponent<SkinDlgAnimation>();
    }
    private void OnEnable()
    {
        // Attached before InitItemInfo, so ItemChange is already hooked up when InitItemInfo pages
        // the scroller.
        scroller.OnItemChangedEvent += ItemChange;
        InitItemInfo();
        AdControl.Instance.eventDic.RegistEvent(EventCode.FreeTryHightPlane, VedioCallBack);
    }
    private void OnDisable()
    {
        scroller.OnItemChangedEvent -= ItemChange;
        AdControl.Instance.eventDic.RemoveEvent(EventCode.FreeTryHightPlane, VedioCallBack);
    }

    //ItemChange
    private void ItemChange(int index)
    {
        // Null only before the first page change, so the first call has nothing to fade out.
        if (curItem != null)
            curItem.FadeOut();
        curIndex = index;
        // Scroller index is zero-based while items and plane levels start at 1, so index 3 shows
        // items[4] and plane level 4; the pages past the last plane keep to the blank end item.
        items[Mathf.Min(index + 1, items.Count - 1)].FadeIn();
        curItem = items[Mathf.Min(index + 1, items.Count - 1)];
        
        // Name, level and percent change only for pages below the plane count. Past it, the
        // previous plane's texts stay.
        if (index < PlaneMergeMgr.Instance.GetPlaneNumber())
        {
            planeName.text = planeMergeConfig.GetPlaneMergeInfo(index + 1).name;
            planeLevel.text = planeMergeConfig.GetPlaneMergeInfo(index + 1).level.ToString();
            dlgAnimation.CalculPercentAndShow(index, planeMergeConfig);
        }
        // With a max unlocked level of 5, index 4 (level 5) shows the enter button and index 5
        // hides it.
        bool isHave = index + 1 <= PlaneMergeMgr.Instance.GetMaxUnlockLevel;
        btnEnterGo.SetActive(isHave);
        // The video button appears only on the page whose level equals the try-out level, and only
        // while the ad manager allows it.
        if(AdvertiseMgr.Instance.IsShowMaxLevelPlane() && index + 1 == PlaneMergeMgr.Instance.TryOutPlaneLevel())
        {
            vedioBtnGo.SetActive(true);
        }
        else
        {
            vedioBtnGo.SetActive(false);
        }
        
        // The current plane's page overrides both buttons and shows the current label instead.
        if(index + 1 == PlaneMergeMgr.Instance.GetCurPlaneLevel)
        {
            btnEnterGo.SetActive(false);
            vedioBtnGo.SetActive(false);
            curTextGo.SetActive(true);
        }
        else
        {
            curTextGo.SetActive(false);
        }
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    //初始化ItemInfo
    public void InitItemInfo()
    {
        if(!isCreate)
        {
            isCreate = true;
            float posX = 120;
            float posY = -150;
            int itemCount = 42;
            for (int i = 0; i < itemCount; i++)
            {
                GameObject go = GameObject.Instantiate(levelItem);
                go.transform.SetParent(content);
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localPosition = new Vector3(posX, posY, 0);
                items.Add(go.GetComponent<ScrollPlaneItem>());
                // The icon index and the item index are both the zero-based loop counter.
                Sprite icon = Launch.Instance._planeIconListConfig.GetPlaneIcon(i);
                go.GetComponent<ScrollPlaneItem>().InitItem(i,icon);
                go.SetActive(true);
                if (i == 0 || i == itemCount - 1)
                {
                    Debugger.LogError("item == " + i);
                }
            }
            
            Debugger.LogError("num == " + itemCount);
            // Content width is 480 per item, so 42 items give 20160, and ResetPos receives the
            // same count.
            content.sizeDelta = new Vector2(480 * itemCount ,600);
            scroller.ResetPos(itemCount);
        }
        else
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].ItemRefresh();
            }
        }
        // A current level of 3 pages to 2, which ItemChange shows as items[3].
        if(AdvertiseMgr.Instance.IsShowMaxLevelPlane())
        {
            scroller.pageTo(PlaneMergeMgr.Instance.TryOutPlaneLevel() - 1);
        }
        else
        {
            scroller.pageTo(PlaneMergeMgr.Instance.GetCurPlaneLevel - 1);
        }
            
    }

    //关闭对话框
    public void ClosDlg()
    {
        gameObject.SetActive(false);
    }


    //选择按钮有点击
    public void OnSelecedClick()
    {       
        //替换飞机
        ShowStand.Instance.ReplacePlaneMode(this.curIndex + 1, false);
        //飞机发射
        PlaneMergeMgr.Instance.SwitchPlane(curIndex + 1);

        // Deactivating runs OnDisable, which detaches both handlers.
        gameObject.SetActive(false);

        //每次开始时去判断引导条件是否符合，若符合则介入引导
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }

    /// <summary>
    /// 免费体验按钮点击，播放视屏广告
    /// </summary>
    public void Btn_OnFreePlaneTryClick()
    {
        // VedioCallBack is passed here and is also registered for the same event in OnEnable.
        AdControl.Instance.ShowAd(AdLocation.FreeTryHightPlane, VedioCallBack);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip, null);
    }

    /// <summary>
    /// 免费体验时的视屏广告回调
    /// </summary>
    /// <param name="isSuccess">是否成功</param>
    private void VedioCallBack(bool isSuccess)
    {
        // A failed ad leaves the plane unchanged and the dialog open.
        if (!isSuccess)
        {
            return;
        }
        //免费体验的统计
        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        //替换飞机
        ShowStand.Instance.ReplacePlaneMode(this.curIndex + 1, false);
        //飞机发射
        PlaneMergeMgr.Instance.SwitchPlane(curIndex + 1);
        // The success path repeats the selection steps and also updates the task count, the
        // failure count and the free-use state.
        AdvertiseMgr.Instance.ResetDefeateCount();//重置失败计数
        AdvertiseMgr.Instance.SetFreeUsePlaneState(true);
        gameObject.SetActive(false);
        //每次开始时去判断引导条件是否符合，若符合则介入引导
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }
}
