/*
 * Builds a grid of merge slots from the manager's plane list and keeps the slots and that list in
 * step in both directions. OnEnable builds the grid once, subscribes RefreshItem to the manager's
 * refresh event and spawns free boxes for time spent offline; Update then spawns one every
 * totalTime seconds while a slot is free. Items call back into MergeChangeRefresh,
 * MergeItemRefresh and MergeDataRecord, which copy every slot's index back into the manager in
 * slot order. Position i in _itemList, the item's itemID and entry i of the plane list all refer
 * to the same slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class MergeGroup : MonoBehaviour
{
    [Header("盒子item")]
    public GameObject mergeItemGo;
    [Header("条状Line")]
    public GameObject lineGo;

    [Header("Panel父物体")]
    public MergePanel _mergePanel;
    [HideInInspector]
    public ExchangeMethodsInfo _methodsInfo;
    [HideInInspector]
    public bool isPointDown;

    List<GameObject> _lineList = new List<GameObject>();
    /// <summary>
    /// Filled in row order by CreateMergePlane, so an item's list position equals its itemID;
    /// RefreshItem and MergeDataRecord depend on this order.
    /// </summary>
    List<MergeItem> _itemList = new List<MergeItem>();
    [HideInInspector]
    public int curDragItemID = -1;
    /// <summary>
    /// 拖拽的一个临时Image占位图片
    /// </summary>
    [HideInInspector]
    public GameObject dragImageGo = null;

    bool isCreate = false;

    /// <summary>
    /// Seconds accumulated toward the next free box; totalTime is the interval between boxes.
    /// </summary>
    float curTime = 0; 
    float totalTime = 15;

    bool isFirstEnable = false;

    private void OnEnable()
    {
        // When the group is enabled again after the first build, this pulls the latest values into
        // the existing items; CreateMergePlane below then returns at once because isCreate is set.
        if (isCreate)
            RefreshItem();

        CreateMergePlane(true);
        // Added here and removed in OnDisable, so only an enabled group reacts to refresh events.
        MergeMgr.Instance.OnRefreshMergePlane += RefreshItem;

        //检测游戏离线的时候创建的盒子数量
        if (MergeMgr.Instance.IsPlayingGame==true&&GuideMgr.Instance.GetGuideSate == GuideStep.Finish)
        {
            float time = MergeMgr.Instance.GetGameTimer;
            // Truncating division, e.g. a timer of 47 gives 3 boxes; the loop stops early as soon
            // as no slot is vacant.
            int boxCount = (int)(time / totalTime);
            if (boxCount > 0)
            {
                for (int i = 0; i < boxCount; i++)
                {
                    if (!MergeMgr.Instance.IsFullVacancy())
                    {
                        CreateSelf();
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Clearing the flag makes the offline catch-up run only once per play session.
            MergeMgr.Instance.IsPlayingGame = false;
            MainWindow.Instance.Refresh();
        }
        //检测桌面拖出的气球盒子
        AirBoxMgr.Instance.UpdateCreateAirBox();
    }

    private void OnDisable()
    {
        MergeMgr.Instance.OnRefreshMergePlane -= RefreshItem;
    }
    /// <summary>
    /// 默认创建自由自由盒子
    /// </summary>
    void CreateSelf()
    {
        AirBoxMgr.Instance.AddAirBoxSelf(AirBoxType.FreeBox);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Time only accrues while a slot is free and the guide is finished, so time spent full is
        // not saved up.
        if (!MergeMgr.Instance.IsFullVacancy()&&GuideMgr.Instance.GetGuideSate == GuideStep.Finish)
        {
            curTime += Time.deltaTime;
            if (curTime >= totalTime)
            {
                // Subtracting instead of zeroing keeps the overshoot, e.g. 15.02 leaves 0.02
                // toward the next box.
                curTime -= totalTime;
                CreateSelf();
            }
        }

        //一键删除的教程指引
        JudgeGuideForTrash();
    }
    //创建包括地平线，空位置的坐标方格位置平面
    void CreateMergePlane(bool isFirstCreate = false)
    {
        if (isCreate)
            return;

        List<int> planeListData = MergeMgr.Instance.GetPlaneList;

        int[] lineCounts;
        // Up to 8 slots split into two rows with the odd one in the first, e.g. 7 gives {4, 3};
        // above 8 the first two rows hold 4 and the third takes the rest, e.g. 11 gives {4, 4, 3}.
        if (planeListData.Count <= 8)
        {
            int odd = planeListData.Count % 2;
            int half = planeListData.Count / 2;
            lineCounts = new int[2] { half + odd, half };
        }
        else
        {
            int fixedCount = planeListData.Count - 8;
            lineCounts = new int[3] { 4, 4, fixedCount };
        }

        int tempItemID = 0;
        for (int i = 0; i < lineCounts.Length; i++)
        {
            GameObject lineGO = GameObject.Instantiate(lineGo, transform);
            lineGO.transform.localScale = Vector3.one;
            lineGO.transform.localEulerAngles = Vector3.zero;
            // Row width is 170 per slot, so a row of 4 is 680 wide.
            lineGO.GetComponent<RectTransform>().sizeDelta = new Vector2(lineCounts[i] * 170, 140);
            _lineList.Add(lineGO);
            lineGO.SetActive(true);

            // While the guide is unfinished, only the first row gets a GuideDriver for the
            // first-merge step.
            if (GuideMgr.Instance.GetGuideSate != GuideStep.Finish && i == 0)
            {
                lineGO.AddComponent<GuideDriver>().curGuideState = GuideStep.Four_FirstMerge;
            }

            for (int j = 0; j < lineCounts[i]; j++)
            {
                GameObject itemGO = GameObject.Instantiate(mergeItemGo, lineGO.transform);
                itemGO.transform.localScale = Vector3.one;
                itemGO.transform.localEulerAngles = Vector3.zero;
                MergeItem item = itemGO.GetComponent<MergeItem>();
                item._mergeGroup = this;
                // Only the first build makes negative stored values positive; rebuilds and
                // RefreshItem keep negative indices, which JudgeGuideForTrash treats as trash.
                item.index = isFirstCreate == true ? Mathf.Abs(planeListData[tempItemID]) : planeListData[tempItemID];
                item.itemID = tempItemID;
                item.Refresh(true);
                _itemList.Add(item);
                itemGO.SetActive(true);
                tempItemID++;
            }
        }
        // Panel height is 150 per row, e.g. three rows give 450.
        GetComponent<RectTransform>().sizeDelta = new Vector2(720, lineCounts.Length * 150);
        isCreate = true;
    }
    //刷新显示Item
    void RefreshItem()
    {
        List<int> _planeList = MergeMgr.Instance.GetPlaneList;
        for (int i = 0; i < _itemList.Count; i++)
        {
            // Only existing items are updated, so this reads as many entries as there are slots; a
            // longer list is not shown until ReCreateMergePlane rebuilds the grid.
            _itemList[i].index = _planeList[i];
            _itemList[i].Refresh();
        }
    }
    //与获得新平面格子相关的刷新
    public void AddRefreshItem()
    {
        RefreshItem();
    }
    /// <summary>
    /// 添加或者删除提供方法接口
    /// </summary>
    public void MergeChangeRefresh()
    {
        // Reads each slot's current index back in slot order and saves it, refreshing every item
        // along the way.
        List<int> _dataList = new List<int>();
        for (int i = 0; i < _itemList.Count; i++)
        {
            _dataList.Add(_itemList[i].index);
            _itemList[i].Refresh(false);
        }
        MergeMgr.Instance.RecordPlaneList(_dataList);
    }
    /// <summary>
    /// 刷新指定的物品信息
    /// </summary>
    public void MergeItemRefresh(int itemID)
    {
        if (itemID < 0 || itemID >= _itemList.Count)
            return;
        _itemList[itemID].Refresh();
        // Plays the item's show animation, then saves the whole grid state.
        _itemList[itemID].dragPlane.GetComponent<UIPlaneItemAnimation>().Show();
        MergeDataRecord();
    }
    //记录当前进度
    public void MergeDataRecord()
    {
        List<int> _dataList = new List<int>();
        for (int i = 0; i < _itemList.Count; i++)
        {
            _dataList.Add(_itemList[i].index);
        }
        MergeMgr.Instance.RecordPlaneList(_dataList);
    }
    /// <summary>
    /// 重新创建整体MergePlane
    /// </summary>
    public void ReCreateMergePlane()
    {
        // The drag placeholder is destroyed first so no stale drag image survives the rebuild.
        if (dragImageGo != null)
        {
            GameObject.Destroy(dragImageGo);
            dragImageGo = null;
        }
        //delete itemlist 
        for (int i = _itemList.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(_itemList[i].gameObject);
        }
        _itemList.Clear();
        for (int i = _lineList.Count-1; i >= 0; i--)
        {
            GameObject.Destroy(_lineList[i].gameObject);
        }
        _lineList.Clear();
        // Clearing isCreate lets CreateMergePlane build again, this time without the Abs
        // conversion.
        isCreate = false;
        CreateMergePlane();

    }
    /// <summary>
    /// 添加物体的时候如果与拖拽的ID相同 显示同级别有关辅助线，
    /// </summary>
    public void DragPlaneGirdlines(int level, int curID)
    {
        float alpha = 1;
        bool isOpen = false;
        for (int i = 0; i < _itemList.Count; i++)
        {
            // The dragged slot is dimmed to half alpha; grid lines open on every other slot
            // holding the same level.
            if (_itemList[i].itemID == curID)
                alpha = 0.5f;
            else
                alpha = 1.0f;
            isOpen = (_itemList[i].index == level && _itemList[i].itemID != curID);
            _itemList[i].SetGirdLinesActive(isOpen, alpha);
        }
    }
    //删除显示
    public void SetDeleteButton(bool isShow)
    {
        _mergePanel.DeleteButtonSet(isShow);
    }
    /// <summary>
    /// 交换动画,根据方块中ID交互得到动画结果
    /// </summary>
    /// <param name="itemId"></param>
    public void TargetPlaneTweenAni(int itemId)
    {
        // Acts only for exchange events; _methodsInfo must be assigned before this is called.
        if (_methodsInfo._methods != MergeMethods.Exchange)
            return;
        //交换动画
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].itemID == itemId)
            {
                _itemList[i].PlaneExchangeTweenAni(itemId);
            }
        }
    }
    /// <summary>
    /// //当界面存在废弃物时，检查界面中指引方向
    /// </summary>
    public void JudgeGuideForTrash()
    {
        //先判断是否存在废弃物
        for (int i = 0; i < _itemList.Count; i++)
        {
            // Any negative index means trash is present, and no finger hint is shown.
            if (_itemList[i].index < 0)
                return;
        }
        //判断是否存在指引情况
        bool existsGuideAni = false;
        // A hint already exists when a slot is empty (index 0) or two slots share a level, since a
        // placement or merge is then possible.
        for (int i = 0; i < _itemList.Count - 1; i++)
        {
            if (_itemList[i].index == 0)
            {
                existsGuideAni = true;
                break;
            }
            for (int j = i + 1; j < _itemList.Count; j++)
            {
                if (_itemList[i].index == _itemList[j].index || _itemList[j].index == 0)
                {
                    existsGuideAni = true;
                    break;
                }
            }
        }
        // Finds the lowest-level slot, e.g. levels {3, 5, 2} give the third slot; with no empty
        // slot and no pair the finger points there.
        Transform minLevelObj = _itemList[0].transform;
        int minLevelIndex = _itemList[0].index;
        for (int i = 1; i < _itemList.Count; i++)
        {
            if (_itemList[i].index < minLevelIndex)
            {
                minLevelObj = _itemList[i].transform;
                minLevelIndex = _itemList[i].index;
            }
        }
        _mergePanel.TrashFingerShow(!existsGuideAni, minLevelObj);
    }
}
