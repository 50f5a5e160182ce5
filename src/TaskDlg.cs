/*
 * Runs a two-tab dialog that shows either the daily task list or the achievement list, with a red
 * dot on each tab when it has a pending award. Enabling it sets the group types, selects the daily
 * tab, refreshes, then plays the show action on DlgAction. The tab buttons flip isDayTask and
 * refresh again. Refresh toggles the visible objects and recomputes both red dots.
 */
using UnityEngine;
using DG.Tweening;

public class TaskDlg : MonoBehaviour
{
    [Header("每日任务")]
    public GameObject dayTaskScroll;

    [Header( "成就" )]
    public GameObject achievemontScroll;

    [Header("每日任务按钮灰")]
    public GameObject dayTaskImage;

    [Header("成就按钮灰")]
    public GameObject achievementImage;

    [Header("每日任务Group")]
    public DayTaskGroup dayGroup;

    [Header("成就Group")]
    public DayTaskGroup achievementGroup;

    [Header("每日任务待领取红点")]
    public GameObject redPoint_1;

    [Header("成就待领取红点")]
    public GameObject redPoint_2;

    private bool isDayTask;

    private void OnEnable()
    {
        // These are set on every enable, so the two groups keep their roles even if they were
        // changed while hidden.
        dayGroup.groupType = TaskGroupType.DayTask;
        achievementGroup.groupType = TaskGroupType.Achievement;
        isDayTask = true;

        Refresh();

        GetComponent<DlgAction>().Show();
    }

    private void Refresh()
    {
        // A tab's grey image shows only when that tab is not selected. On the daily tab,
        // dayTaskImage is hidden and achievementImage is shown.
        dayTaskImage.SetActive( !isDayTask );
        dayTaskScroll.SetActive( isDayTask );

        achievementImage.SetActive( isDayTask );
        achievemontScroll.SetActive( !isDayTask );

        RefreshRedPoint();
    }

    public void Btn_OnShowDayTaskClick()
    {
        // Clicking the tab that is already active returns without refreshing.
        if( isDayTask )
        {
            return;
        }

        isDayTask = true;

        Refresh();
    }

    public void Btn_OnAchievementClick()
    {
        if( !isDayTask )
        {
            return;
        }

        isDayTask = false;

        Refresh();
    }

    public void RefreshRedPoint()
    {
        bool showDayTask = false;
        bool showAchievement = false;

        // Scans task numbers 1 through 11. A number counts as pending when ShowTaskNumber is true
        // and IsFinishTask is false. Numbers 1 and 2 light the daily dot, and 3 to 11 light the
        // achievement dot.
        for( int i = 1; i < 12; ++i )
        {
            TaskAwardInfo info;

            bool isShow = TaskMgr.Instance.ShowTaskNumber( i, out info );
            bool isFinish = TaskMgr.Instance.IsFinishTask( i );

            if( isShow && !isFinish )
            {
                if( i <= 2 )
                {
                    showDayTask = true;
                }
                else
                {
                    showAchievement = true;
                }
            }
        }

        redPoint_1.SetActive( showDayTask );
        redPoint_2.SetActive( showAchievement );
    }
}
