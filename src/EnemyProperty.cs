/*
 * Base component for an enemy property that holds the enemy, its list config and its own config.
 * All three stay null until InitData assigns them, and the empty lifecycle hooks are there for
 * subclasses to override.
 */
using UnityEngine;

public class EnemyProperty : MonoBehaviour
{
    [Header("武器类型")]
    public EnemyPropertyType propertyType;

    [Header("病毒资源")]
    [HideInInspector] public EnemyListConfig _enemyListConfig = null;

    [Header("病毒数据")]
    [HideInInspector] public EnemyConfig _enemyConfig = null;

    [Header("病毒载体")]
    [HideInInspector] public Enemy _enemy = null;

    //**************起始函数
    protected virtual void Awake()
    {

    }
    //**************起始函数
    protected virtual void Start()
    {

    }
    //**************刷新函数
    protected virtual void Update()
    {

    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    public virtual void DestroySelf()
    {
        // Destroys the whole GameObject this component sits on, not only the component.
        Destroy(gameObject);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public virtual void InitData(Enemy enemy, EnemyListConfig enemyListConfig, EnemyConfig enemyConfig)
    {
        // Each call replaces all three references as given, with no null checks.
        _enemy = enemy;
        _enemyListConfig = enemyListConfig;
        _enemyConfig = enemyConfig;
    }
}
