/*
 * Twin-muzzle weapon that shoots pooled bullets straight up. While isStartFire is on and the
 * player's velocity event has not paused it, each frame it tries a volley and counts its own
 * lifetime down until it destroys itself. Start preloads ten bullets into the pool, and OnEnable
 * and OnDisable subscribe and unsubscribe ChangeVelocity on the player's velocity event.
 */
using UnityEngine;

public class WeaponDoubleFire : AbstractWeapon
{
    [Header("左发射点1")]
    public Transform leftPos;
    [Header("右发射点2")]
    public Transform rightPos;

    protected override void Start()
    {
        GameObjectPool.Instance.InitPrefabs(this.bullet, 10, GameObjectPoolSys.Instance.shellRoot);
    }

    protected override void Update()
    {
        if(isStartFire == false)
        {
            return;
        }

        if(this.isChangeVelocity == false)
        {
            return;
        }

        this.Fire();

        // Lifetime drains at the spawner's speed factor, so with velocityPercent 0.5 and lifetime
        // 2 the weapon lasts about 4 seconds; frames cut short by the early returns above do not
        // count.
        this.lifetime -= Time.deltaTime * Spawner.Instance.velocityPercent;
        if(this.lifetime <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnEnable()
    {
        Player.Instance.OnUpdateVelocityEvent += this.ChangeVelocity;
    }

    private void OnDisable()
    {
        Player.Instance.OnUpdateVelocityEvent -= this.ChangeVelocity;
    }

    public override void Fire()
    {
        // fireCd holds the earliest Time.time for the next volley, so at interval 0.3 a volley at
        // 10.0 blocks shots until 10.3.
        if (fireCd > Time.time)
        {
            return;
        }

        if (posType == WeaponPosType.InnerSide)
        {
            for (int i = 0; i < 2; ++i)
            {
                GameObject obj = GameObjectPool.Instance.FetchObject(this.bullet);
                Vector3 dir = Vector3.up;
                // Even i uses the left muzzle and odd i the right one, giving one bullet per side.
                if (i % 2 == 0)
                {
                    obj.transform.position = this.leftPos.position;
                }
                else
                {
                    obj.transform.position = this.rightPos.position;
                }
                var rigidBody = obj.GetComponent<Rigidbody>();

                rigidBody.velocity = dir * this.bulletSpeed;
            }
        }
        else
        {
            for (int i = 0; i < 2; ++i)
            {
                GameObject obj = GameObjectPool.Instance.FetchObject(this.bullet);
                Vector3 dir = Vector3.up;
                if (i % 2 == 0)
                {
                    obj.transform.position = this.leftPos.position;
                }
                else
                {
                    obj.transform.position = this.rightPos.position;
                }
                var rigidBody = obj.GetComponent<Rigidbody>();

                rigidBody.velocity = dir * this.bulletSpeed;
            }
        }

        fireCd = Time.time + fireInterval;
    }


    
}
