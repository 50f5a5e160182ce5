/*
 * On first enable, builds one task row per task ID reported by TaskMgr, keeping rows whose task
 * mergeLevel is zero for the DayTask group or non-zero for the Achievement group. On later enables
 * it only refreshes the rows it already built. Each row gets this group as its back-reference,
 * plus its task info and its 1-based ID, before it first draws itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日任务组
/// </summary>
public class DayTaskGroup : MonoBehaviour
{
    [Header("每日任务item")]
    public GameObject dayTaskItem;    //每日任务ui

    public TaskGroupType groupType;   //任务组类型

    private List<DayTaskItem> _itemList;              //任务item 集合

    void OnEnable () {

        CreateDayTaskItem();    

    }

    void Start () {
     

    }
    void Update () {


    }

    /// <summary>
    /// 创建dayTaskItem
    /// </summary>
    private void CreateDayTaskItem()
    {
        // _itemList is null only before the first build, so re-enabling the panel refreshes the
        // existing rows instead of instantiating duplicates.
        if(_itemList != null)
        {
            Refresh();
            return;
        }
        _itemList = new List<DayTaskItem>();
        // Task IDs are 1-based: loop index i maps to task ID i + 1, so i = 0 reads task 1.
        for (int i = 0; i < TaskMgr.Instance.GetTaskNumber(); i++)
        {   
            // 一次性任务
            if (groupType == TaskGroupType.DayTask && TaskMgr.Instance.GetTaskInfo(i + 1).mergeLevel == 0)
            {
                // The row is instantiated under this group's transform, then its scale and
                // rotation are reset to identity.
                GameObject go = Instantiate(dayTaskItem, transform);
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                DayTaskItem taskItem = go.GetComponent<DayTaskItem>();
                // DayTaskItem.Refresh uses this reference to re-parent claimed rows back under the
                // group.
                taskItem._dayTaskGroup = this;                                  // 每日任务组
                taskItem._taskInfo = TaskMgr.Instance.GetTaskInfo(i + 1);       // 任务信息
                taskItem.taskID = i + 1;
                taskItem.Refresh();
                _itemList.Add(taskItem);
                go.SetActive(true);
            }
            // 成就任务
            if (groupType == TaskGroupType.Achievement && TaskMgr.Instance.GetTaskInfo(i + 1).mergeLevel != 0)
            {
                GameObject go = Instantiate(dayTaskItem, transform);
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                DayTaskItem taskItem = go.GetComponent<DayTaskItem>();
                taskItem._dayTaskGroup = this;                                   // 每日任务组
                taskItem._taskInfo = TaskMgr.Instance.GetTaskInfo(i + 1);       // 任务信息
                taskItem.taskID = i + 1;
                taskItem.Refresh();
                _itemList.Add(taskItem);
                go.SetActive(true);
            }
        }

        // Refreshes every row a second time in list order, so rows already claimed are moved to
        // the end.
        Refresh();
    }

    /// <summary>
    /// 调用item类中的刷新方法
    /// </summary>
    private void Refresh()
    {
        if (_itemList == null) return;
        // Rows are moved to the bottom in list order, so claimed rows keep their relative order
        // below the unclaimed ones.
        for (int i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].Refresh();
        }
    }
}
