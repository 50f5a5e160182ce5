/*
 * Defines one stage row and parses it from a list of string cells, including each wave's enemy
 * groups encoded as text. ListStruct wraps a List<int> so a list of such lists can be serialized
 * by Unity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ListStruct
{
    /// <summary>
    /// Created on the first Add, so it stays null until a number is added.
    /// </summary>
    public List<int> list;

    public void Add(int item)
    {
        if (list==null)
        {
            list=new List<int>();
        }
        list.Add(item);
    }
}

[Serializable]
public class StageInfo
{
    /// <summary>
    /// 索引
    /// </summary>
    public int index;

    /// <summary>
    /// 名称
    /// </summary>
    public string des;

    /// <summary>
    /// 波数
    /// </summary>
    public int wave;

    /// <summary>
    /// 敌机群数组
    /// </summary>
    public List<ListStruct> enemyGroups;



    /// <summary>
    /// 干扰元素数量数组
    /// </summary>
    public List<int> enterNextWaveNums;

    /// <summary>
    /// 幸运箱数量数组
    /// </summary>
    public List<int> luckBoxNums;


    /// <summary>
    /// BOSS波次
    /// </summary>
    public int bossWave;

    public StageType stageType;
    /// <summary>
    /// 本关卡bossid
    /// </summary>
    public int bossId;




    /// <summary>
    /// Expects at least nine cells in fixed column order; int.Parse throws on non-numeric cells,
    /// and stageType accepts any integer without a range check.
    /// </summary>
    public static StageInfo Parse(List<string> list)
    {
        return new StageInfo
        {
            index = int.Parse(list[0]),
            des = list[1],
            wave = int.Parse(list[2]),
            enemyGroups = ParseByString(list[3]),
            enterNextWaveNums =Common.ParseCommaString(list[4]),
            luckBoxNums = Common.ParseCommaString(list[5]),
            bossWave = int.Parse(list[6]),
            stageType = (StageType)int.Parse(list[7]),
            bossId = int.Parse(list[8]),
        };
    }


    public static List<ListStruct> ParseByString(string str)
    {
        List<ListStruct> enemyGroups=new List<ListStruct>();
        // Semicolons separate groups and commas separate ids: "1,2;;3" gives two groups, [1,2] and
        // [3], since empty entries are dropped.
        string[] wavesStr = str.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (wavesStr == null)
        {
            Debug.LogError("格式输入不正确");
        }

        foreach (var item in wavesStr)
        {
            ListStruct tempListStruct=new ListStruct();
            var splitStr = item.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < splitStr.Length; i++)
            {
                tempListStruct.Add(int.Parse(splitStr[i]));
            }
            // A segment made only of commas still adds a group, whose list stays null.
            enemyGroups.Add(tempListStruct);
        }

        return enemyGroups;
    }
}
