/*
 * Turns rows of string cells into enemy records and indexes them by their index column. reset
 * fills the serialized list from table rows, initDict rebuilds the dictionary from that list, and
 * GetInfo builds the dictionary on first use and returns null for unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人信息
/// </summary>
[System.Serializable]
public class EnemyInfo
{
    /// <summary>
    /// Lookup key used by EnemyConfig, read from column 0 of a table row.
    /// </summary>
    public int index; // 敌人种类
    public string dec;// 描述
    public Enemy.HpType hpType; // 血量类型
    public float divisionseconds; // 间隔时间
    public float speed; // 速度
    public int divisionNum; // 间隔次数
    public List<int> skillId; // 技能id
    public float attackCd; // 攻击cd
    public float attackSpeed; // 攻击速度子弹系数
    public EnemyAttackType enemyAttackType; // 怪物攻击类型
    public int bulletNum; // 改变子弹数量

    public EnemyInfo() { }

    public EnemyInfo(
        Enemy.HpType _hpType,
        float _divisionseconds,
        float _speed,
        int _divisionNum,
        List<int> _skillId,
        float _attackCd,
        float _attackSpeed,
        EnemyAttackType attackType,
        int _bulletNum)
    {
        hpType = _hpType;
        divisionseconds = _divisionseconds;
        speed = _speed;
        divisionNum = _divisionNum;
        skillId = _skillId;
        attackCd = _attackCd;
        attackSpeed = _attackSpeed;
        enemyAttackType = attackType;
        bulletNum = _bulletNum;
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static EnemyInfo Parse(List<string> list)
    {
        // Columns are fixed by position: 0 index, 1 description, 2 hp type, 3 to 5 interval, speed
        // and division count, 6 skill ids via Common.ParseCommaString, 7 and 8 cd and speed
        // factor, 9 attack type, 10 bullet count. A row with fewer than 11 cells or a non-numeric
        // cell in a parsed column throws, while the enum casts accept any integer.
        var info = new EnemyInfo()
        {
            index = Int32.Parse(list[0]),
                dec = list[1],
                hpType = (Enemy.HpType) (Int32.Parse(list[2])),
                divisionseconds = float.Parse(list[3]),
                speed = float.Parse(list[4]),
                divisionNum = Int32.Parse(list[5]),
                skillId = Common.ParseCommaString(list[6]),
                attackCd = float.Parse(list[7]),
                attackSpeed = float.Parse(list[8]),
                enemyAttackType = (EnemyAttackType) Int32.Parse(list[9]),
                bulletNum = Int32.Parse(list[10])
        };
        return info;
    }

}

/// <summary>
/// 怪物配置表
/// </summary>
public class EnemyConfig : AbstractConfig
{
    private Dictionary<int, EnemyInfo> _dic; // 敌人信息字典
     [SerializeField]
    private List<EnemyInfo> lists;
    public override void reset(List<List<string>> data)
    {
        if (lists == null)
        {
            lists = new List<EnemyInfo>();
        }
        else
        {
            lists.Clear();
        }
        foreach (var item in data)
        {
            lists.Add(EnemyInfo.Parse(item));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (_dic == null)
        {
            _dic = new Dictionary<int, EnemyInfo>();
        }
        else
        {
            _dic.Clear();
        }
        foreach (EnemyInfo vo in lists)
        {
            // Duplicate index values keep the last row.
            _dic[vo.index] = vo;
        }
    }

    /// <summary>
    /// 获取对应敌人信息
    /// </summary>
    /// <param name="sId"></param>
    /// <returns></returns>
    public EnemyInfo GetInfo(int sId)
    {
        EnemyInfo ret = null;
        // Once built, the dictionary is not rebuilt by reset, so initDict must be called again
        // after new data is loaded.
        if (_dic == null) initDict();
        if (_dic.ContainsKey(sId))
        {
            ret = _dic[sId];
        }
        return ret;
    }
}
