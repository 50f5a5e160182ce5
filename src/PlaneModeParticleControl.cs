/*
 * Switches particle children of a plane prefab between two display contexts. ShowStand deactivates
 * the showStandList objects and activates the gamePlayList objects; PlayGame does the opposite.
 * Any other enum value deactivates both lists. A list that is null or empty is skipped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞机模式部分粒子控制的脚本
/// 添加到相应Prefab层级下
/// </summary>
public class PlaneModeParticleControl : MonoBehaviour
{
    /// <summary>
    /// 展台上需要关闭的粒子列表
    /// </summary>
    [Header("所有粒子默认开启")]
    [Header("展示台——需要关闭的粒子列表")]
    public List<GameObject> showStandList;

    /// <summary>
    /// 游戏中需要关闭的粒子列表
    /// </summary>
    [Header("游戏中——需要关闭的粒子列表")]
    public List<GameObject> gamePlayList;

    /// <summary>
    /// 控制粒子是否显示
    /// </summary>
    /// <param name="type">是否显示在展示台上的粒子</param>
    public void ParticleControl(ShowParticleType type)
    {
        if (showStandList!=null&&showStandList.Count!=0)
        {
            for (int k = 0; k < showStandList.Count; k++)
            {
                showStandList[k].SetActive(type== ShowParticleType.PlayGame);
            }
        }
        
        if (gamePlayList!=null&&gamePlayList.Count!=0)
        {
            for (int i = 0; i < gamePlayList.Count; i++)
            {
                gamePlayList[i].SetActive(type == ShowParticleType.ShowStand);
            }
        }
    }
}
