/*
 * Lazily created singleton holding a callback that takes a GoToType target and a flag, along with
 * the enum that names those targets.
 */
using UnityEngine;
using System;

/// <summary>
/// 二阶段加成，包含时间道具，赚钱技能等
/// </summary>
public class AdditionalMgr  {
    private static AdditionalMgr _instance;
    public Action<GoToType, bool> OnShowGuideEvent;
    public static AdditionalMgr Instance {
        get {
            if (_instance == null) {
                _instance = new AdditionalMgr();
            }
            return _instance;
        }
    }

    public enum GoToType
    {
        None,
        TimeProp,   //时间道具
        EarningAddSpeed,    //赚钱加速技能
        Shop    //商店
    }
}
