/*
 * Each time the object is enabled, it calls Show on its DlgAction component.
 */
using UnityEngine;

/// <summary>
/// 解锁新飞机界面
/// </summary>
public class WingPlaneTip : MonoBehaviour {
    void OnEnable()
    {
        GetComponent<DlgAction>().Show();
    }
    void Start () {
		
	}
	
	void Update () {
		
	}
}
