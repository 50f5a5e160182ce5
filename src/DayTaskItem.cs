/*
 * Draws one task row: its icon, description, progress bar, capped count, reward and claim state,
 * all re-read from TaskMgr on each Refresh. taskID, _taskInfo and _dayTaskGroup must be set before
 * Refresh runs, as DayTaskGroup does. The claim button adds jewels, plays the main-window effect,
 * records the claim with the current tier, and then redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 每日任务item
/// </summary>
public class DayTaskItem : MonoBehaviour
{
    [Header("任务ID")]
    public int taskID;             // 任务ID

    [Header("任务图标")]
    public Image icon;

    [Header("任务标题")]
    public Text title;

    [Header("任务信息")]
    public Text message;
    [Header("进度条")]
    public Image fill;            // 进度条

    [Header("任务数据显示")]
    public Text numText;          // 任务数据

    [Header("灰色图标")]
    public GameObject grayBtn;

    [Header("奖励数量")]
    public Text award;            // 奖励

    [Header("全部领完")]
    public GameObject over;

    /// <summary>
    /// Index 0 is used for video tasks and index 1 for merge and get-plane tasks, so the array
    /// needs at least two sprites.
    /// </summary>
    [Header("图标")]
    public Sprite[] iconArray;

    [HideInInspector]
    public DayTaskGroup _dayTaskGroup;  // 任务组脚本

    [HideInInspector]
    public TaskInfo _taskInfo;          // 任务信息   任务指标 等 

    private bool isFinish = false;      // 任务完成状态   已完成    未完成
    private bool isOver = false;        // 领奖状态

    /// <summary>
    /// Set only by Refresh; Btn_OnGetAwardClick reads it, so the row must be refreshed before it
    /// can be claimed.
    /// </summary>
    private TaskAwardInfo taInfo;       // 任务上限数据   任务数量    任务等级    奖励数量    

   

    void Start()
    {
                 
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        isFinish = TaskMgr.Instance.ShowTaskNumber(taskID, out taInfo);   //获取 任务状态

        if(_taskInfo.type == TaskType.Vedio)                                                // 每日任务
        {
            icon.sprite = iconArray[0];
            icon.color = Color.yellow;
            message.text = "观看任意视频广告" + taInfo.taskNumber + "次";
        }
        else if(_taskInfo.type == TaskType.Merge)                  // 成就详情
        {
            icon.sprite = iconArray[1];
            icon.color = Color.white;
            message.text = "合成" + taInfo.taskNumber + "架飞机";
        }
        else if (_taskInfo.type == TaskType.GetPlane)              // 成就详情
        {
            icon.sprite = iconArray[1];
            icon.color = Color.white;
            message.text = "获得过" + taInfo.taskNumber +  "架" + _taskInfo.mergeLevel + "级飞机";
        }

        icon.SetNativeSize();
        title.text = _taskInfo.title;
        // The ratio of progress to target, for example 3 of 5 gives 0.6; Image clamps any value
        // above 1 to full.
        fill.fillAmount = (float)TaskMgr.Instance.DayTaskDegreeList[taskID - 1] / taInfo.taskNumber;   // 进度条
        // The numerator is capped at the target, so progress 7 against a target of 5 shows "5 /
        // 5".
        numText.text = (TaskMgr.Instance.DayTaskDegreeList[taskID - 1] > taInfo.taskNumber ? taInfo.taskNumber : TaskMgr.Instance.DayTaskDegreeList[taskID - 1]) + " / " + taInfo.taskNumber;
        // The grey overlay stays visible while the task is unfinished.
        grayBtn.SetActive(!isFinish);                       // 领取按键开启
        award.text = string.Empty + taInfo.awardNumber;
        isOver = TaskMgr.Instance.IsFinishTask(taskID);     // 是否领完
        over.SetActive(isOver);
        if (isOver) // 把已经领现的显示到下层
        {
            // Detaching and re-attaching makes this row the group's last child, which pushes
            // claimed rows below the others.
            transform.SetParent(null);
            transform.SetParent(_dayTaskGroup.transform);
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 按按键领取奖励
    /// </summary>
    public void Btn_OnGetAwardClick()
    {
        // A claim needs a finished task that is not yet claimed, which blocks repeated rewards
        // from the same row.
        if (!isFinish || isOver)
        {
            return;
        }
        CurrencyMgr.Instance.AddCurrency(CurrencyType.Jewel, taInfo.awardNumber);
        UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Jewel);
        // Refresh then re-reads the finish state, reward info and claim state, so the row shows
        // the recorded claim.
        TaskMgr.Instance.UpdateTaskStatueData(taskID, taInfo.taskGrads);
        Refresh();
    }
}
