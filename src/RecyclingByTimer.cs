/*
 * Returns its object to the pool through PoolObject.Return once dieTime seconds pass after it is
 * enabled. OnEnable restarts the timer each time the object is reused.
 */
using UnityEngine;

/// <summary>
/// 生成对象后经过一段时间就回收
/// </summary>
public class RecyclingByTimer : MonoBehaviour {
    [Header("时间")]
    public float dieTime = 1f;
    private float _curTime = 0f;
    private bool isStartTimer;
    void Start() {

    }
    void OnEnable()
    {
        isStartTimer = true;
        _curTime = 0f;
    }
    void Update() {
        if (!isStartTimer) {
            return;
        }
        // The check runs before deltaTime is added, so the return happens on the first frame after
        // the total reaches dieTime.
        if (_curTime >= dieTime) {
            Destroy();
        }
        _curTime += Time.deltaTime;
    }
    private void Destroy()
    {
        isStartTimer = false;
        _curTime = 0.0f;
        GetComponent<PoolObject>().Return();
    }
}
