/*
 * Makes a merge-board plane both an idle earner and a drag source. Update runs a per-plane timer
 * that calls the item's online earning every 5 seconds, or every 2.5 while the earning speed-up is
 * active, and spawns a gold particle only during the speed-up. Dragging builds a temporary image
 * copy under the merge group's transform that follows the pointer. MergeGroup's drag fields
 * (current item ID, pointer-down flag, drag image) are set when the drag begins and cleared
 * through DestroyDragImage. Start must have cached the MergeGroup before any drag arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Mono_拖拽飞机
/// </summary>

public class DragPlane : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform mergeGroupTransfrom;//合成背景框
    [Header("金币粒子")]
    public GameObject goldEffectPre;
    /// <summary>
    /// Earning period in seconds; Update overwrites it every frame, so the initial 5 only holds
    /// until the first frame.
    /// </summary>
    private float totalTime = 5;
    public MergeItem item;
    private GameObject draggingGo;
    private MergeGroup _mergeGroup;
    [System.NonSerialized]
    public float curTime = 0;
    private void OnEnable()//随机设置初始计时，错开各飞机的产金时间
    {
        // Starting between 0 and 3.5 seconds means the first payout at normal speed comes after
        // 1.5 to 5 seconds; e.g. a start of 3.5 pays 1.5 seconds in.
        curTime = Random.Range(0f, 3.5f);
    }
    void Start()
    {
        _mergeGroup = mergeGroupTransfrom.GetComponent<MergeGroup>();
    }

    void Update()
    {
        totalTime = EarningMgr.Instance.IsAddSpeedEarning() ? 2.5f : 5;
        curTime += Time.deltaTime;
        if (curTime >= totalTime)
        {
            // Subtracting instead of zeroing keeps the overshoot so payouts don't drift later, but
            // at most one payout happens per frame even after a long frame.
            curTime -= totalTime;
            item.OnLineEarning();
            CreateGoldEffect();
        }
    }
    private void CreateGoldEffect()
    {
        // Earning happens every period regardless; only this visual effect is limited to the
        // speed-up.
        if (!EarningMgr.Instance.IsAddSpeedEarning()) return;
        GameObject goldEffect = Instantiate(goldEffectPre, this.transform);
        goldEffect.transform.localScale = Vector3.one;
        goldEffect.transform.localPosition = Vector3.zero;
        goldEffect.SetActive(true);
    }
    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        _mergeGroup.curDragItemID = item.itemID;
        _mergeGroup.isPointDown = true;
        draggingGo = new GameObject("dragPlane");
        draggingGo.transform.SetParent(mergeGroupTransfrom, false);//设置父节点 //false表示将世界坐标，和相对坐标都设置为与要绑定的物体一致
        if (GuideMgr.Instance.GetGuideSate != GuideStep.Finish)//指引未完成，处于指引状态
        {
            // While the guide is unfinished, the ghost gets its own canvas with overridden sorting
            // order 12 and a raycaster, so it sorts by that order instead of its parent's.
            Canvas _Canvas = draggingGo.AddComponent<Canvas>();
            draggingGo.AddComponent<GraphicRaycaster>();
            _Canvas.overrideSorting = true;
            _Canvas.sortingOrder = 12;
            draggingGo.layer = 5;
        }
        Image _image = draggingGo.AddComponent<Image>();
        CanvasGroup _cGroup = draggingGo.AddComponent<CanvasGroup>();
        // With raycasts passing through the ghost, the object under the pointer, such as the
        // delete target, can still receive the drop.
        _cGroup.blocksRaycasts = false;//指示此处应否阻挡射线
        draggingGo.AddComponent<LayoutElement>().ignoreLayout = true;//告诉 Layout 忽略此元素
        _image.sprite = GetComponent<Image>().sprite;//Image 对象中的精灵设置为与原数据一致
        _image.color = GetComponent<Image>().color;
        draggingGo.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
        // Placing it now puts the ghost under the pointer at once instead of at its default
        // position until the first OnDrag.
        SetDragPosition(eventData);
        GetComponent<UIPlaneItemAnimation>().Fade(1f, 0.5f, 0.35f);
        // MergeGroup keeps this reference so code outside this class can reach the ghost during
        // the drag.
        _mergeGroup.dragImageGo = draggingGo;
    }

    /// <summary>
    /// 正在拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (draggingGo != null)
        {
            SetDragPosition(eventData);
        }
        // Runs on every drag frame with this item's index and ID, together with showing the delete
        // target.
        _mergeGroup.DragPlaneGirdlines(item.index, item.itemID);
        _mergeGroup.SetDeleteButton(true);
    }

    /// <summary>
    /// 结束拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // Once the drag ends, 100 and 100 are passed in place of this item's index and ID.
        _mergeGroup.DragPlaneGirdlines(100, 100);
        _mergeGroup.SetDeleteButton(false);
        // Refresh redraws the slot from the item's current data, which a drop handler may already
        // have changed; for example, DropDelete sets index to 0.
        item.Refresh(false);
        GetComponent<UIPlaneItemAnimation>().Fade(0.5f, 1f, 0.35f);
        DestroyDragImage();
    }
    /// <summary>
    /// 设定组件绑定对象的位置
    /// </summary>
    /// <param name="_eventData"></param>
    private void SetDragPosition(PointerEventData _eventData)
    {
        // Converts the pointer's screen position into the merge group's local space, so the ghost,
        // a child of that group, lands under the pointer; the Vector2 result is written with a z
        // of 0.
        RectTransform dragRect = draggingGo.GetComponent<RectTransform>();
        RectTransform mainRect = mergeGroupTransfrom.GetComponent<RectTransform>();
        Camera UIcamera = UIMgr.Instance.GetComponent<Canvas>().worldCamera;//UI摄像机
        Vector2 pos;
        /*
         * 屏幕坐标转换为本地坐标
         * mainRect               rect           父物体的RectTransform
         * _eventData.position    screenPoint    屏幕点
         * UIcamera               cam            用户Camera。对于标会与屏幕重叠的模式的Canvas，这应设置为null
         * pos                    localPoint     输出的本地值  
         */
        RectTransformUtility.ScreenPointToLocalPointInRectangle(mainRect, _eventData.position, UIcamera, out pos);
        //将坐标pos赋给UI。RectTransform.Position返回的是计算坐标后的(x,y,z)值
        dragRect.anchoredPosition3D = pos;
    }
    /// <summary>
    /// 销毁拖拽物体
    /// </summary>
    public void DestroyDragImage()
    {
        // Called at drag end and also by DropDelete, so it resets MergeGroup's drag state
        // unconditionally and destroys the ghost only if one exists.
        mergeGroupTransfrom.GetComponent<MergeGroup>().isPointDown = false;
        _mergeGroup.curDragItemID = -1;
        if (draggingGo != null)
            Destroy(draggingGo);
    }
}
