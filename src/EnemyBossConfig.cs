using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 怪物编组
/// </summary>
[System.Serializable]
public class AttackClip
{
    public enum AttackType
    {
        /// <summary>
        /// 直线排列
        /// </summary>
        Linear = 1,
        /// <summary>
        /// 纵列
        /// </summary>
        Triangle = 2,
        /// <summary>
        /// 来去
        /// </summary>
        Advance = 3,
    }
    /// <summary>
    /// 组队
    /// </summary>
    public int iGroupIndex;     // 组队编号
    /// <summary>
    /// 怪物编号
    /// </summary>
    public int enemyId;      // 怪物对应编号
    /// <summary>
    /// 间隔
    /// </summary>
    public float holdingSeconds;        // 每组持续时间
    /// <summary>
    /// 进攻怪物个数
    /// </summary>
    public int enemyNum;         // 出生怪物个数
    /// <summary>
    /// 进攻方式
    /// </summary>
    public AttackType attackType = AttackType.Linear;      // 阵列方式 1. 直线排列 2. 纵列  3. 来回
    /// <summary>
    /// 进攻角度
    /// </summary>
    public float attackAngle;     // 进攻角度
    /// <summary>
    /// 速度
    /// </summary>
    public float minionSpeed;     // 个体速度
    /// <summary>
    /// 路线
    /// </summary>
    public int posNum;      // 固定坐标编号
    public enum MinionType
    {
        /// <summary>
        /// 怪
        /// </summary>
        Enemy = 1,
        /// <summary>
        /// 子弹
        /// </summary>
        Bullet = 2,
    }
    /// <summary>
    /// 怪物类型
    /// </summary>
    public MinionType minionType = MinionType.Enemy;

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static AttackClip Parse(List<string> list)
    {
        // Column order is fixed: group, attack type, minion type, enemy id, seconds, count, angle,
        // speed, position number. Any row with fewer than nine cells throws, and a non-numeric
        // cell makes Parse throw.
        var clip = new AttackClip()
        {
            iGroupIndex = Int32.Parse(list[0]),
            attackType = (AttackType)Int32.Parse(list[1]),
            minionType = (MinionType)Int32.Parse(list[2]),
            enemyId = Int32.Parse(list[3]),
            holdingSeconds = float.Parse(list[4]),
            enemyNum = Int32.Parse(list[5]),
            attackAngle = float.Parse(list[6]),
            minionSpeed = float.Parse(list[7]),
            posNum = Int32.Parse(list[8]),
        };
        return clip;
    }
}
public class EnemyBossConfig : AbstractConfig
{
	public List<AttackClip> list;

    public Dictionary<int, List<AttackClip>> _dict; // 操作字典

    /// <summary>
    /// Reuses the existing list so the serialized reference stays the same; every row in data
    /// becomes one clip in sheet order.
    /// </summary>
    public override void reset(List<List<string>> data)
    {
        if (list == null)
        {
            list = new List<AttackClip>();
        }
        else
        {
            list.Clear();
        }
        foreach (var item in data)
        {
            list.Add(AttackClip.Parse(item));
        }
    }

    public override void generalList()
    {
    }

    /// <summary>
    /// Groups clips by iGroupIndex while keeping their sheet order within each group, e.g. rows
    /// with groups 1,2,1 give group 1 two clips and group 2 one.
    /// </summary>
    public override void initDict()
    {
        _dict = new Dictionary<int, List<AttackClip>>();
        foreach (AttackClip vo in list)
        {
            if (!_dict.ContainsKey(vo.iGroupIndex))
            {
                _dict[vo.iGroupIndex] = new List<AttackClip>();
            }
            _dict[vo.iGroupIndex].Add(vo);
        }
    }

    /// <summary>
    /// 获取同组的怪物数据
    /// </summary>
    /// <param name="iGroup"></param>
    /// <returns></returns>
    public List<AttackClip> GetInfo(int iGroup)
    {
        List<AttackClip> ret = null;
        // Builds the groups lazily, but once built they are not refreshed after a later reset
        // unless initDict is called again.
        if (_dict == null) initDict();
        // An unknown group returns null rather than an empty list, so callers must check for null.
        if (_dict.ContainsKey(iGroup))
        {
            ret = _dict[iGroup];
        }
        return ret;
    }
}
