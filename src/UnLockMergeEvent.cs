/*
 * A MonoBehaviour that exposes an inspector field for an unlock UI particle effect GameObject.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 解锁合成事件处理
/// </summary>
public class UnLockMergeEvent : MonoBehaviour {
    [Header("粒子效果")]
    public GameObject uiEffect_Unlock;

    void Start () {
    }
	
	void Update () {
		
	}

    void SetEffectEnable()
    {
        
    }
}
