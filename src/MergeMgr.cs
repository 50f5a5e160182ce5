/*
 * Keeps the merge board as a list of ints, where 0 is an empty slot and any other value is a
 * plane, and persists it in PlayerPrefs as a semicolon-joined string. LoadingData reads the saved
 * slot counter first. GetData then builds the list from the save or, when none exists, makes a
 * fresh board with a level-1 plane in the first slot. AddPlane fills the first empty slot, records
 * the purchase through PlaneMergeMgr and raises OnRefreshMergePlane. Each change to the board is
 * written back through SaveData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞机合成玩法的所有数据管理
/// </summary>
public class MergeMgr
{
    private static readonly string Key_MergePlaneSuper_MergeInfo = "Key_MergePlaneSuper_MergeInfo";//合成的飞机信息
    private static readonly string Key_MergePlane_CurVacancyNum = "Key_MergePlane_CurVacancyNum";//当前扩充了几个空位

    private static MergeMgr _instance;
    private const int vacancyNumber = 12;//飞机合成面板总的飞机数量
    /// <summary>
    /// These are the levels whose planes still earn a new slot. IsFullPlaneVacancy returns false
    /// for them while fewer than 12 slots are open.
    /// </summary>
    private int[] unLockLevel = new int[] { 3, 5, 7, 8, 9, 10, 11, 12 };
    private int curVacancyNum = 0;//当前第几个空位（从1开始）
    private List<int> planeList;

    public static MergeMgr Instance
    {
        get
        {
            if (_instance == null)
                _instance = new MergeMgr();

            return _instance;
        }
    }

    /// <summary>
    /// The list loads lazily. If it is read before LoadingData on a fresh save, curVacancyNum is
    /// still 0 and the board comes back empty.
    /// </summary>
    public List<int> GetPlaneList
    {
        get
        {
            if (planeList == null)
                GetData();

            return planeList;
        }
    }

    private bool _isPlayingGame;//是否正在游戏中
    public bool IsPlayingGame
    {
        get { return _isPlayingGame; }
        set { _isPlayingGame = value; }
    }

    private float gameTimer = 0;//总的游戏时长
    public float GetGameTimer
    {
        get { return gameTimer; }
    }

    public Action OnRefreshMergePlane;

    public void LoadingData(bool isOpenTest = false)
    {
        // Test mode opens all 12 slots, while a new player starts with 4.
        if (isOpenTest)
            curVacancyNum = vacancyNumber;
        else
            curVacancyNum = PlayerPrefs.GetInt(Key_MergePlane_CurVacancyNum, 4);

        GetData();
    }

    public void AddGameTimer(float _timer)
    {
        gameTimer += _timer;
    }

    public void ResetPlayTime()
    {
        gameTimer = 0f;
        _isPlayingGame = true;
    }

    //记录飞机列表
    public void RecordPlaneList(List<int> _list)
    {
        planeList = _list;
        SaveData(planeList);
    }

    /// <summary>
    /// 增加空格
    /// </summary>
    public void AddPlaneVacancy()
    {
        //添加空格
        planeList.Add(0);
        // This needs planeList to be loaded already. The board is saved before the counter is
        // incremented and saved.
        SaveData(planeList);
        curVacancyNum++;
        PlayerPrefs.SetInt(Key_MergePlane_CurVacancyNum, curVacancyNum);
    }

    /// <summary>
    /// 判断空位已满或该等级不会扩充空位
    /// </summary>
    /// <param name="level"></param>
    public bool IsFullPlaneVacancy(int level)
    {
        //不足副本最大数量
        bool isCan = false;
        // Example: with 6 slots open, level 7 returns false because a slot can still be added, and
        // level 6 returns true. At 12 slots every level returns true.
        if (curVacancyNum < vacancyNumber)
        {
            //解锁最高级飞机
            for (int i = 0; i < unLockLevel.Length; i++)
            {
                if (unLockLevel[i] == level)
                {
                    isCan = false;
                    break;
                }
                isCan = true;
            }
        }
        else
        {
            isCan = true;
        }

        return isCan;
    }

    private int GetCurVacancyNumber()
    {
        // This caps a fresh board at 12 slots even when the saved counter is larger.
        return Mathf.Min(vacancyNumber, curVacancyNum);
    }

    /// <summary>
    /// 判断是否空位满了
    /// </summary>
    /// <returns></returns>
    public bool IsFullVacancy()
    {
        for (int i = 0; i < planeList.Count; i++)
        {
            if (planeList[i] == 0)
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// 放入飞机到底盘
    /// </summary>
    /// <param name="index"></param>
    public void AddPlane(int index,out int itemID,bool isBox = false)
    {
        // itemID gets the index of the filled slot, or stays 0 when nothing was placed.
        itemID = 0;
        if (IsFullVacancy())
        {
            return;
        }

        for (int i = 0; i < planeList.Count; i++)
        {
            if (planeList[i] == 0)
            {
                itemID = i;

                // Box planes are not counted as purchases. Stored ids can be negative, so the
                // absolute value is passed on as the level.
                if (!isBox)
                    PlaneMergeMgr.Instance.BuySuccess(Mathf.Abs(index));

                planeList[i] = index;

                SaveData(planeList);

                if (OnRefreshMergePlane != null)
                    OnRefreshMergePlane();

                return;
            }
        }
    }

    private void GetData()
    {
        planeList = new List<int>();

        string data = PlayerPrefs.GetString(Key_MergePlaneSuper_MergeInfo, string.Empty);
        if (data == null || data == string.Empty)
        {
            // With the default 4 slots this gives [1,0,0,0].
            for (int i = 0; i < GetCurVacancyNumber(); i++)
            {
                if (i == 0)
                {
                    data += 1+";";
                    planeList.Add(1);
                }
                else
                {
                    data += 0+";";
                    planeList.Add(0);
                }
            }

            SaveData(planeList);
        }
        else
        {
            // Splitting drops the empty piece after the trailing ';', and int.Parse throws on any
            // piece that is not a number.
            string[] temp = data.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < temp.Length; i++)
            {
                planeList.Add(int.Parse(temp[i]));
            }
        }
    }

    private void SaveData(List<int> list)
    {
        // An empty list is never written, so the previous save stays in place.
        if (list == null || list.Count == 0) return;
        string data = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            data += list[i] + ";";
        }
        PlayerPrefs.SetString(Key_MergePlaneSuper_MergeInfo, data);
    }
}
