/*
 * Keeps daily task progress and the reward-claimed flags in PlayerPrefs as strings of commas and
 * dashes. LoadTaskData reads each task's threshold and reward lists from the config into taskDic.
 * It then parses the saved strings, or all-zero defaults shaped after taskDic, into an int list
 * and a list of bool lists, and resets both when the saved date is not today. Each update method
 * changes the in-memory lists and rewrites the matching PlayerPrefs string straight away. Task ids
 * are 1-based in taskDic and in the public methods, while the lists are 0-based, hence the index -
 * 1 lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reward tier of a task. taskNumber is the progress the tier needs, awardNumber its reward and
/// taskGrads its position within the task.
/// </summary>
[SerializeField]
public class TaskAwardInfo
{
    public int taskGrads;
    public int taskNumber;
    public int awardNumber;

    public TaskAwardInfo(int _taskNumber, int _awardNumber,int _taskGrads)
    {
        taskNumber = _taskNumber;
        awardNumber = _awardNumber;
        taskGrads = _taskGrads;
    }
}
public class TaskMgr {
    
    /// <summary>
    /// PlayerPrefs keys for the last reset time, the progress string and the claimed-flags string.
    /// </summary>
    private static readonly string Key_MergePlane_TimerRecord = "Key_MergePlane_TimerRecord";
    private static readonly string Key_MergePlane_DayTaskDegree = "Key_MergePlane_DayTaskDegree";
    private static readonly string Key_MergePlane_DayTaskGetStatue = "Key_MergePlane_DayTaskGetStatue";

    private static TaskMgr _instance;
    private TaskConfig _taskConfig;

    //是否领取 BOOL 数据
    private List<List<bool>> _dayTaskStatueList;
    //当日任务数据 int 数据
    private List<int> _dayTaskDegreeList;

    //任务数据
    private Dictionary<int, List<TaskAwardInfo>> taskDic = new Dictionary<int, List<TaskAwardInfo>>();

    public Action<GuideStageType> OnTaskUpdateEvent;
    public static TaskMgr Instance
    {
        get
        {
            // Created lazily on first access; the class is not a MonoBehaviour.
            if (_instance == null)
            {
                _instance = new TaskMgr();
            }
            return _instance;
        }
    }
    //加载task配置信息
    public void LoadTaskData()
    {
        _taskConfig = Launch.Instance._taskConfig;
        // The order matters. GetDayTaskData builds its default flag string from taskDic, and
        // ComparisonDateTime resets the lists that GetDayTaskData has just loaded.
        ReadTaskData();
        GetDayTaskData();
        ComparisonDateTime();
    }
    //读取任务表数据
    private void ReadTaskData()
    {
        for (int i = 0; i < GetTaskNumber(); i++)
        {
            List<TaskAwardInfo> awardInfos = new List<TaskAwardInfo>();

            // Thresholds and rewards are paired by position. For example, taskList "5,10" with
            // awardList "50,100" gives tiers (5, 50, 0) and (10, 100, 1), so awardList needs at
            // least as many entries as taskList.
            string[] taskNumbers = GetTaskInfo(i + 1).taskList.Split(new char[] { ','},StringSplitOptions.RemoveEmptyEntries);

            string[] awardNumbers = GetTaskInfo(i + 1).awardList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (taskNumbers.Length > 0 && taskNumbers != null)
            {
                for (int j = 0; j < taskNumbers.Length; j++)
                {
                    awardInfos.Add(new TaskAwardInfo(int.Parse(taskNumbers[j]), int.Parse(awardNumbers[j]),j));
                }
            }
            // Keys run from 1 to GetTaskNumber(), matching the ids passed to GetTaskInfo.
            taskDic[i + 1] = awardInfos;
        }
    }

    //获取初始序列化data
    private string GetInitialData()
    {
        string Result = string.Empty;
        // Builds one zero per tier, with commas within a task and dashes between tasks. For
        // example, tasks with 3 and 2 tiers give "0,0,0-0,0".
        for (int i = 0; i < taskDic.Count; i++)
        {
            string tempStr = string.Empty;

            for (int j = 0; j < taskDic[i + 1].Count; j++)
            {
                if (j == 0)
                {
                    tempStr += 0;
                }
                else
                {
                    tempStr += ("," + 0);
                }
            }
            if (i == 0)
            {
                Result += tempStr;
            }
            else
            {
                Result += "-" + tempStr;
            }
        }
        return Result;
    }

    //获取日常任务完成进度
    public List<int> DayTaskDegreeList
    {
        get {
            if (_dayTaskDegreeList == null)
            {
                // Loads the saved data on first use if LoadTaskData has not filled the list yet.
                GetDayTaskData();
            }
            return _dayTaskDegreeList; }
    }
    //根据index 获取对应任务完成度  因为设计可能存在多份任务(多份奖励),没领取就不会计下一份的数值;   
    public bool ShowTaskNumber(int index, out TaskAwardInfo _TAInfo)
    {
        // Shows the first unclaimed tier. For example, flags true,false,false give tier 1, and all
        // true give the last tier, because stateIndex keeps the last i.
        int stateIndex = 0;

        var statueList = _dayTaskStatueList[index - 1];
        for (int i = 0; i < statueList.Count; i++)
        {
            if (statueList[i] == false)
            {
                stateIndex = i;
                break;
            }
            stateIndex = i;
        }

        _TAInfo = taskDic[index][stateIndex];
        //任务完成
        return _dayTaskDegreeList[index - 1] >= _TAInfo.taskNumber;
    }
    //是否完成所有阶段数
    public bool IsFinishTask(int index)
    {
        var statueList = _dayTaskStatueList[index - 1];
        // A task counts as finished only when its last tier has been claimed.
        return statueList[statueList.Count - 1];
    }
    //获取上次记录的时间 判断 刷新日常任务数据
    void ComparisonDateTime()
    {
        // With no saved time, the default is DateTime.MinValue, so the first run always resets and
        // saves the current time.
        DateTime updateTimerRecord = DateTime.Parse(PlayerPrefs.GetString(Key_MergePlane_TimerRecord, DateTime.MinValue.ToString()));

        // Only the calendar date is compared, so the data resets once per new local day whatever
        // the time.
        if (updateTimerRecord.Date != DateTime.Now.Date)
        {
            InitDayTaskData();
            PlayerPrefs.SetString(Key_MergePlane_TimerRecord, DateTime.Now.ToString());
        }
    }
    //刷新 备份数据
    private void InitDayTaskData()
    {
        // Only the first two entries of each list are reset and saved.
        for (int i = 0; i < 2; i++)
        {
            _dayTaskDegreeList[i] = 0;
        }
        CompressDataToStringForDegree();
        for (int j = 0; j < 2; j++)
        {
            for (int g = 0; g < _dayTaskStatueList[j].Count; g++)
            {
                _dayTaskStatueList[j][g] = false;
            }
        }

        CompressDataToStringForStatue();
    }
    //更新任务完成情况 taskIndex更新  totalIndex 总数得变化
    public void UpdateTaskStatueData(int taskId,int grads)
    {
        // grads is the 0-based tier position, the same value as TaskAwardInfo.taskGrads.
        _dayTaskStatueList[taskId-1][grads] = true;
        //重写stringData
        CompressDataToStringForStatue();
    }
    //更新 每日任务总完成数  点击+10 或者 删除任意元素 都会触发 
    public void UpdateTaskDegreeData_Day(int taskId)
    {
        _dayTaskDegreeList[taskId - 1]++;
        CompressDataToStringForDegree();
    }
    //更新 成就任务总完成数  点击+10 或者 删除任意元素 都会触发 并且和合成后等级挂钩 产生一个bool 结果 不满足则跳出方法
    public void UpdateTaskDegreeData_Achievement(int level)
    {
        for (int i = 0; i < GetTaskNumber(); i++)
        {
            if(GetTaskInfo(i + 1).mergeLevel == level)
            {
                // Each task whose mergeLevel equals level gains one progress point, and the save
                // is written after each match.
                _dayTaskDegreeList[GetTaskInfo(i + 1).index - 1]++;
                CompressDataToStringForDegree();
            }
        }
    }
    //获取任务数据 每日任务 以自己为主体 list的容量最大为2 不可动态增加
    private void GetDayTaskData()
    {
        string iniStr = String.Empty;

        // The default progress string has one zero per task. For example, 3 tasks give "0,0,0".
        for (int i = 0; i < GetTaskNumber(); i++)
        {
            iniStr += "0";
            if (i != GetTaskNumber() - 1)
            {
                iniStr += ",";
            }
        }

        var taskDegreeStr = PlayerPrefs.GetString(Key_MergePlane_DayTaskDegree, iniStr);
        // GetInitialData reads taskDic, so this needs ReadTaskData to have run first.
        var statueStr = PlayerPrefs.GetString(Key_MergePlane_DayTaskGetStatue, GetInitialData());
        ParseStringToData(taskDegreeStr, statueStr);
    }
    //切割解析
    private void ParseStringToData(string degreeStr, string statueStr)
    {
        if (_dayTaskDegreeList == null)
        {
            _dayTaskDegreeList = new List<int>();
        }
        else
        {
            _dayTaskDegreeList.Clear();
        }
        string[] taskArray = degreeStr.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);
        if (taskArray != null && taskArray.Length> 0)
        {
            for (int i = 0; i < taskArray.Length; i++)
            {
                _dayTaskDegreeList.Add(int.Parse(taskArray[i]));
            }
        }

        if (_dayTaskStatueList == null)
        {
            _dayTaskStatueList = new List<List<bool>>();
        }
        else
        {
            _dayTaskStatueList.Clear();
        }
        string[] statueArray = statueStr.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
        if (statueArray != null && statueArray.Length > 0)
        {
            for (int i = 0; i < statueArray.Length; i++)
            {
                string[] tempArray = statueArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<bool> statues = new List<bool>();
                for (int j = 0; j < tempArray.Length; j++)
                {
                    // A saved "1" parses as true, and any other number as false.
                    statues.Add(int.Parse(tempArray[j]) == 1);
                }
                _dayTaskStatueList.Add(statues);
            }
        }
    }
    //压缩成字符串日常领取数据
    void CompressDataToStringForStatue()
    {
        if (_dayTaskStatueList == null)
        {
            return;
        }
        string data = String.Empty;

        for (int i = 0; i < _dayTaskStatueList.Count; i++)
        {
            string tempStr = string.Empty;

            for (int j = 0; j < _dayTaskStatueList[i].Count; j++)
            {
                if (j == 0)
                {
                    // Flags are stored as 1 or 0 so that ParseStringToData can read them back.
                    tempStr += _dayTaskStatueList[i][j] ? 1 : 0;
                }
                else
                {
                    tempStr += ("," + (_dayTaskStatueList[i][j] ? 1 : 0));
                }
            }
            if (i == 0)
            {
                data += tempStr;
            }
            else
            {
                data += "-" + tempStr;
            }
        }

        PlayerPrefs.SetString(Key_MergePlane_DayTaskGetStatue, data);
    }
    //压缩成字符串日常任务数据
    void CompressDataToStringForDegree()
    {
        if (_dayTaskDegreeList == null)
        {
            return;
        }
        string data = string.Empty;
        for (int i = 0; i < _dayTaskDegreeList.Count; i++)
        {
            if (i == 0)
            {
                data += _dayTaskDegreeList[i];
            }
            else
            {
                data += ("," + _dayTaskDegreeList[i]);
            }
        }
        // Written in the same comma layout that GetDayTaskData reads back.
        PlayerPrefs.SetString(Key_MergePlane_DayTaskDegree, data);
    }

    public TaskInfo GetTaskInfo(int index)
    {
        // Delegates to the config loaded in LoadTaskData, so it must not be called before that.
        return _taskConfig.GetTaskInfo(index);
    }
    public int GetTaskNumber()
    {
        return _taskConfig.GetTaskNumber();
    }

}
