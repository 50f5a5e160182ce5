using System.Collections.Generic;
using UnityEngine;
using System;


[Serializable]
public class WeaponInfo
{
    public WeaponType type;
    public string weaponName;
    public string desc;
    public int buffCD;
    public float skillCD;
    public int bulletSpeed;
    public int powerConst;
    public int childBulletSpeed;
    public int childBulletConst;

    /// <summary>
    /// Each row needs at least nine cells in fixed order: integer type, name, description, integer
    /// buffCD, float skillCD, then four integers; a short row or a non-numeric cell throws.
    /// </summary>
    public static WeaponInfo Parse(List<string> list)
    {
        WeaponInfo info = new WeaponInfo();
        info.type = (WeaponType)int.Parse(list[0]);
        info.weaponName = list[1];
        info.desc = list[2];
        info.buffCD = int.Parse(list[3]);
        info.skillCD = float.Parse(list[4]);
        info.bulletSpeed = int.Parse(list[5]);
        info.powerConst = int.Parse(list[6]);
        info.childBulletSpeed = int.Parse(list[7]);
        info.childBulletConst = int.Parse(list[8]);
        return info;
    }
}

public class WeaponConfig : AbstractConfig
{
	/// <summary>
	/// Lookup built from _weaponInfos by initDict; it stays null until initDict or GetInfo first
	/// runs.
	/// </summary>
	private Dictionary<WeaponType, WeaponInfo> _dic;

	[SerializeField]
	private List<WeaponInfo> _weaponInfos;	
	
    /// <summary>
    /// Only the list is refilled; an already built _dic keeps old entries until initDict runs
    /// again.
    /// </summary>
    public override void reset(List<List<string>> data)
    {
        if (_weaponInfos == null)
        {
            _weaponInfos = new List<WeaponInfo>();
        }
        else
        {
            _weaponInfos.Clear();
        }

        foreach (var item in data)
        {
            _weaponInfos.Add(WeaponInfo.Parse(item));
        }
    }

	public override void generalList() {
	}

	public override void initDict() {
        if (_dic == null)
        {
            _dic = new Dictionary<WeaponType, WeaponInfo>();
        }
        else
        {
            _dic.Clear();
        }

        foreach (var item in _weaponInfos)
        {
            // Indexer assignment means a repeated type keeps the later row instead of throwing.
            _dic[item.type] = item;
        }
	}
    
    /// <summary>
    /// Builds the lookup on first use and returns null for a type with no row.
    /// </summary>
    public WeaponInfo GetInfo(WeaponType type)
    {
        WeaponInfo value = null;
        if (_dic == null)
        {
            initDict();
        }

        if (_dic.ContainsKey(type))
        {
            value = _dic[type];
        }

        return value;
    }
}
