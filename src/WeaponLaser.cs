/*
 * A laser mount that, once started and flagged by the velocity event, spawns pooled bullets at
 * firePos every fireInterval until its scaled lifetime runs out.
 */
using DG.Tweening;
using UnityEngine;

public class WeaponLaser : AbstractWeapon
{
    [Header("发射点")]
    public Transform firePos;

    void OnEnable()
    {
        Player.Instance.OnUpdateVelocityEvent += ChangeVelocity;
    }

    void OnDisable()
    {
        Player.Instance.OnUpdateVelocityEvent -= ChangeVelocity;
    }

    protected override void Start()
    {
        GameObjectPool.Instance.InitPrefabs(bullet, 3, GameObjectPoolSys.Instance.shellRoot);
    }


    protected override void Update()
    {
        if (!isStartFire)
            return;

        if(!isChangeVelocity)
            return;

        Fire();

        // Lifetime drains faster or slower with the spawner's speed factor, and the weapon object
        // is destroyed at zero.
        lifetime -= Time.deltaTime * Spawner.Instance.velocityPercent;
        if(lifetime<=0)
        {
            Destroy(gameObject);
        }
    }


    public override void Fire()
    {
        if (fireCd > Time.time)
            return;

        GameObject node = GameObjectPool.Instance.FetchObject(bullet);
        node.transform.position = firePos.position;

        // fireCd holds the earliest Time.time for the next shot. No velocity is given to the
        // bullet here.
        fireCd = Time.time + fireInterval;

    }




}
