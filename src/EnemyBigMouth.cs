/*
 * Spits out viruses on a timer: each frame advances a countdown that only runs while
 * Spawner.Instance.velocityPercent is at least 1. Whenever the countdown reaches cdTime during
 * play, it hands enemyNumList to the shared _enemy's SpurtEnemy. A separate spawn path gives every
 * id in the list the same randomly chosen prefab and fans their directions through a fixed set of
 * angles.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBigMouth : EnemyProperty
{
    [Header("吐出病毒的ID列表")]
    public List<int> enemyNumList;
    [Header("病毒的分裂次数")]
    [HideInInspector]
    public int divideNum;
    /// <summary>
    /// Seconds counted toward the next spit; OnEnable starts it at cdTime - firstTime so the first
    /// spit needs only firstTime seconds.
    /// </summary>
    float curTime;
    [Header("首次吐球时间")]
    public float firstTime = 1f;//首次吐球时间
    [Header("CD")]
    public float cdTime = 2f;//CD
    [Header("吐出病毒的类型")]
    [HideInInspector]
    public Enemy.HpType hpType = Enemy.HpType.Yellow;
    /// <summary>
    /// Launch direction in degrees for the next _Spawner call; it persists between calls and cycles
    /// 225, 247.5, 270, 292.5, 315, then wraps back to 225.
    /// </summary>
    float angle = 225;
    void OnEnable()
    {
        curTime = cdTime - firstTime;
    }

    protected override void Start()
    {
        base.Start();
    }
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // The multiplier is 0 while velocityPercent is below 1, which freezes the countdown
        // instead of letting it run.
        curTime += Time.deltaTime * (Spawner.Instance.velocityPercent < 1f ? 0f : 1f);
        if (curTime >= cdTime && SceneManager.Instance.isPlaying)
        {
            // Resetting to 0 makes every later spit wait a full cdTime, unlike the shortened first
            // wait.
            curTime = 0;
            _enemy.SpurtEnemy(enemyNumList);
        }
    }

    void DivideEnemy()
    {
        // One prefab is picked for the whole batch, so every spawned virus shares the same model.
        var mode = _enemyListConfig.modeList[Random.Range(0, _enemyListConfig.modeList.Count)];
        for (var i = 0; i < enemyNumList.Count; i++)
        {
            _Spawner(transform.position, mode, _enemyConfig.GetInfo(enemyNumList[i]), new Enemy.EnemyIndex(0, i));
        }
    }

    void _Spawner(Vector3 pos, GameObject _go, EnemyInfo info, Enemy.EnemyIndex index)
    {
        SceneManager.Instance.AddEnemyNum(1);
        // The angle is in degrees. 225 points down and to the left.
        var direction = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
        var go = Instantiate(_go, pos, Quaternion.identity);
        go.transform.SetParent(Spawner.Instance.virusRootPos);
        go.GetComponent<Enemy>().PropertyInitData(info, 0, index, direction);
        // Stepping after each spawn spreads consecutive viruses; 315 + 22.5 = 337.5 reaches the
        // 330 limit and wraps.
        angle += 22.5f;
        if (angle >= 330)
        {
            angle = 225;
        }
    }
}
