/*
 * Holds one task row and builds it from seven string cells in fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TaskInfo
{
    /// <summary> 
    /// 
    /// 表格内容
    /// 
    /// 索引、
    /// 标题、
    /// 任务类型、
    /// 任务分类描述、
    /// 任务目标星级、
    /// 任务目标 
    /// 奖励道具列表
    /// 
    /// </summary> 
    public int index;
    public string title;
    public TaskType type;
    public string describe;
    public int mergeLevel;
    /// <summary>
    /// Task targets and rewards are kept as raw strings; Parse does not split them.
    /// </summary>
    public string taskList;
    public string awardList;

    /// <summary>
    /// int.Parse throws on a non-numeric index or mergeLevel cell; the type cell is cast to
    /// TaskType without a range check.
    /// </summary>
    public static TaskInfo Parse(List<string> list)
    {
        return new TaskInfo
        {
            index = int.Parse(list[0]),
            title = list[1],
            type = (TaskType)int.Parse(list[2]),
            describe = list[3],
            mergeLevel = int.Parse(list[4]),
            taskList = list[5],
            awardList = list[6],
        };
    }
}
