/*
 * Turns a horizontal ScrollRect into a paged scroller. ResetPos fills posList with one normalized
 * scroll position per page, and it must run before OnEndDrag or pageTo, since both index posList.
 * Ending a drag or calling pageTo picks a page, reports it through SetItemIndex and sets
 * targethorizontal. Update then eases the ScrollRect toward that target. The K and L keys and the
 * two arrow handlers step one page at a time through pageTo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 带页码 缩小动画的水平滚动条
/// </summary>
public class EnhancedScroller : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    // 滚动组件
    private ScrollRect rect;

    // 目标页码对应的0-1的值
    private float targethorizontal;

    // 是否正在拖动中
    private bool isDrag;

    // 开始拖动的时候，水平滚动的0-1的值
    private float startDragHorizontal;

    //滚动灵敏度/滑动速度
    public float sensitivity;

    // 记录是否每页是在移动中，还是已经停止
    private float startTime;
    private int currentItemIndex = -1;
    // 滚动条当前为止对应的0-1的值，并且在面板显示中直接展示出来了，方便调试bug用
    public float horizontalNormalizedPosition;
    //点击回弹速度
    public float smooting = 4f;

    //取页码的0-1的值，有的是第一页是0， 有的第一页不一定是0 以及multiple也要考虑进去
    public System.Action<int> OnItemChangedEvent;
    /// <summary>
    /// Starts true so that Update leaves the ScrollRect alone until a target page has been chosen.
    /// </summary>
    bool stopMove = true;
    [SerializeField]
    private List<float> posList = new List<float>();

    private float offset = 0.025f;

    /// <summary>
    /// For count 3 this gives 0.0185, then 1/2 + 0.0185 + 0.0125/3 ≈ 0.5227, then 1. Inner values
    /// are capped at 1, and the last entry is always exactly 1.
    /// </summary>
    public void ResetPos(int count)
    {
        offset = 0.0185f;
        posList.Clear();
        posList.Add(offset);
        for (float i = 1; i < count - 1; i++)
        {
            float value = i / (count - 1) + offset + 0.0125f * i / count;
            value = value <= 1 ? value : 1;
            posList.Add(value);
        }
        posList.Add(1);
    }
    void Awake()
    {
        rect = transform.GetComponent<ScrollRect>();

    }

    void OnEnable()
    {
        //取得当前页的水平值
        rect.horizontalNormalizedPosition = 0;
        // Resetting to -1 makes the next page choice raise OnItemChangedEvent, even if it matches
        // the page shown before the object was disabled.
        currentItemIndex = -1;
    }

    void Start()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        startDragHorizontal = rect.horizontalNormalizedPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float newHorizontal = rect.horizontalNormalizedPosition;

        // The drag is extrapolated by sensitivity before snapping. A drag from 0.2 to 0.3 with
        // sensitivity 1 gives 0.4, which with the three pages above snaps to index 1 (0.5227).
        newHorizontal += (newHorizontal - startDragHorizontal) * sensitivity;
        newHorizontal = newHorizontal < 1 ? newHorizontal : 1;
        newHorizontal = newHorizontal > 0 ? newHorizontal : 0;
        int itemIndex = 0;
        float value = Mathf.Abs(posList[itemIndex] - newHorizontal);
        for (int i = 1; i < posList.Count; i++)
        {
            float valueNew = Mathf.Abs(posList[i] - newHorizontal);
            if (valueNew < value)
            {
                itemIndex = i;
                value = valueNew;
            }
        }
        SetItemIndex(itemIndex);
        targethorizontal = posList[itemIndex];
        isDrag = false;
        // Restarting startTime and clearing stopMove hands the motion over to Update.
        startTime = 0;
        stopMove = false;
    }

    //从当前页滚动到指定某页
    public void pageTo(int index)
    {
        // Negative indexes become page 0; indexes past the last page only log a warning and change
        // nothing.
        if (index < 0)
        {
            index = 0;
        }
        if (index >= 0 && index < posList.Count)
        {
            targethorizontal = posList[index];
            isDrag = false;
            stopMove = false;
            startTime = 0;
            SetItemIndex(index);
        }
        else
        {
            Debug.LogWarning("页码不存在" + posList.Count);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    void SetItemIndex(int index)
    {
        // Only a change of page raises OnItemChangedEvent.
        if (currentItemIndex != index)
        {
            currentItemIndex = index;
            if (OnItemChangedEvent != null)
            {
                OnItemChangedEvent(index);
            }
        }
    }

    void Update()
    {
        //拖动结束以后的自动滚动
        if (!isDrag && !stopMove)
        {
            startTime += Time.deltaTime;
            // Each frame lerps from the current position, so the approach speeds up. With smooting
            // 4, t reaches 1 after 0.25 seconds, Lerp lands exactly on the target, and the motion
            // stops.
            float t = startTime * smooting;
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, t);
            if (t >= 1)
            {
                stopMove = true;
            }
        }
        horizontalNormalizedPosition = rect.horizontalNormalizedPosition;

        if (Input.GetKeyDown(KeyCode.K))
        {
            HandleOnLeftClick();
        }
        else if (Input.GetKeyDown(KeyCode.L))
        {
            HandleOnRightClick();
        }
    }

    /// <summary>
    /// 左箭头按钮响应
    /// </summary>
    public void HandleOnLeftClick()
    {
        Debug.LogError("currentPageIndex " + currentItemIndex);

        // While currentItemIndex is still -1, this calls pageTo(-2), which clamps to page 0.
        if (currentItemIndex == 0)
        {
            return;
        }
        pageTo(currentItemIndex - 1);
    }

    public void HandleOnRightClick()
    {
        Debug.LogError("currentPageIndex " + currentItemIndex);
        if (currentItemIndex >= posList.Count - 1)
        {
            return;
        }
        pageTo(currentItemIndex + 1);
    }
    public void EventClick(Vector2 normalizedPosition)
    {
        Debug.LogError("dsads" + Time.deltaTime);
    }
}
