/*
 * Tracks a seven-day sign-in cycle kept in PlayerPrefs as two strings: a record formatted
 * "day,claimed" and the time of the last date rollover. InitData must run before CurDay or
 * GetState is read. It writes defaults on first run, loads the record, and moves to the next day
 * only when the calendar date has changed and the current reward was claimed. SignInAward marks
 * the current day as claimed. The single instance is created on first access.
 */
using System;
using UnityEngine;

/// <summary>
/// 签到管理器
/// </summary>
public class SignInMgr
{
    private static readonly string Key_MergePlaneSuper_SignInRecord = "Key_MergePlaneSuper_SignInRecord";
    private static readonly string Key_MergePlaneSuper_SignInTime = "Key_MergePlaneSuper_SignInTime";

    private static SignInMgr _instance;
    public static SignInMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SignInMgr();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 当前第几天
    /// </summary>
    public int CurDay
    {
        get { return _days; }
    }

    /// <summary>
    /// 当前领取情况
    /// </summary>
    public bool GetState
    {
        get { return isGet; }
    }

    /// <summary>
    /// 是否领取
    /// </summary>
    private bool isGet = false;

    /// <summary>
    /// 初始化1-7 其中7为全额发送道具
    /// </summary>
    private int _days = 1;

    // 数据
    public void InitData()
    {
        if (PlayerPrefs.GetString(Key_MergePlaneSuper_SignInTime) == string.Empty)
        {
            // MinValue makes the first date comparison return true, which stores the current time.
            PlayerPrefs.SetString(Key_MergePlaneSuper_SignInTime, DateTime.MinValue.ToString());
            _days = 1;
            SaveData();
        }
        ParseData();
        // CompareToLastTime refreshes the stored time whenever the date has changed. If the reward
        // was not claimed, the day stays the same and is offered again.
        if (CompareToLastTime())
        {
            if (isGet)
            {
                _days++;
                // For example, if day 7 is claimed and the game starts on a later date, the day
                // becomes 8 and wraps to 1.
                if (_days >= 8)
                {
                    // 回到最初
                    _days = 1;
                }
                isGet = false;
                SaveData();
            }
        }
    }

    #region 存储
    // 存储数据
    private void SaveData()
    {
        // Stored as, for example, "3,True", which ParseData reads back with int.Parse and
        // bool.Parse.
        string content = string.Format("{0},{1}", _days, isGet);
        PlayerPrefs.SetString(Key_MergePlaneSuper_SignInRecord, content);
    }

    // 解析数据
    private void ParseData()
    {
        string def = string.Format("{0},{1}", 1, false);
        // The default "1,False" is used when no record has been saved yet.
        string data = PlayerPrefs.GetString(Key_MergePlaneSuper_SignInRecord, def);
        string[] strs = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        if (strs != null && strs.Length != 0)
        {
            _days = int.Parse(strs[0]);
            isGet = bool.Parse(strs[1]);
        }
    }

    // 判断是否是第二天
    private bool CompareToLastTime()
    {
        bool CanGet = false;
        DateTime now = DateTime.Now;
        DateTime last = DateTime.Parse(PlayerPrefs.GetString(Key_MergePlaneSuper_SignInTime, now.ToString()));

        // 第二天凌晨
        CanGet = now.Date > last.Date;

        if (CanGet == true)
        {
            // 刷新为今天
            PlayerPrefs.SetString(Key_MergePlaneSuper_SignInTime, DateTime.Now.ToString());
        }
        return CanGet;
    }
    /// <summary>
    /// 获得奖励
    /// </summary>
    public void SignInAward()
    {
        // The claim is saved at once, but the day itself only moves on in a later InitData on a
        // new date.
        isGet = true;
        SaveData();
    }
    #endregion
}
