/*
 * A shell mount that fires pooled bullets from firePos by setting each bullet's Rigidbody
 * velocity. It waits for the start flag and the velocity event before firing, and it is destroyed
 * when its scaled lifetime runs out. Each shot fetches one bullet for RotateShell and two for
 * other types. The direction and tilt of each bullet depend on the mount side and the bullet's
 * index. The next shot waits fireInterval.
 */
using DG.Tweening;
using UnityEngine;

public class WeaponShell : AbstractWeapon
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
        // Pre-fills the pool with ten bullets under shellRoot.
        GameObjectPool.Instance.InitPrefabs(bullet, 10, GameObjectPoolSys.Instance.shellRoot);
    }


    protected override void Update()
    {
        if (!isStartFire)
            return;

        if(!isChangeVelocity)
            return;

        Fire();

        // This countdown is scaled by velocityPercent, as in the laser mount, and the object is
        // destroyed once it reaches zero.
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

        // With a count of 1, only the even branch runs, so RotateShell fires one bullet straight
        // up.
        int count = weaponType == WeaponType.RotateShell ? 1 : 2;

        // Left and right mounts mirror each other: the even bullet leans left on the left mount and
        // right on the right one, the odd bullet the opposite way.
        if (posType == WeaponPosType.Left)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject node = GameObjectPool.Instance.FetchObject(bullet);
                Vector3 dir = Vector3.up;
                if (i % 2 == 0)
                {
                    // Directions are not normalised, so angled bullets travel slightly faster:
                    // with bulletSpeed 10, (-0.3,1,0) gives (-3,10,0), a speed of about 10.44.
                    dir = weaponType == WeaponType.RotateShell ? Vector3.up: new Vector3(-0.3f, 1, 0);
                    node.transform.position = firePos.position;
                    // Only PowerShell bullets are tilted 10 degrees about z to match their lean.
                    // Other types keep zero rotation.
                    node.transform.localEulerAngles = weaponType == WeaponType.PowerShell ? new Vector3(0, 0, 10): Vector3.zero;
                }
                else
                {
                    dir = new Vector3(0.3f, 1, 0);
                    node.transform.position = firePos.position;
                    node.transform.localEulerAngles = weaponType == WeaponType.PowerShell ? new Vector3(0, 0, -10) : Vector3.zero;                   
                }
                Rigidbody rigidbody = node.GetComponent<Rigidbody>();
                rigidbody.velocity = dir * bulletSpeed;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                GameObject node = GameObjectPool.Instance.FetchObject(bullet);
                Vector3 dir = Vector3.up;
                if (i % 2 == 0)
                {
                    dir = weaponType == WeaponType.RotateShell ? Vector3.up : new Vector3(0.3f, 1, 0);
                    node.transform.position = firePos.position;
                    node.transform.localEulerAngles = weaponType == WeaponType.PowerShell ? new Vector3(0, 0, -10) : Vector3.zero;
                }
                else
                {
                    dir = new Vector3(-0.3f, 1, 0);
                    node.transform.position = firePos.position;
                    node.transform.localEulerAngles = weaponType == WeaponType.PowerShell ? new Vector3(0, 0, 10) : Vector3.zero;                   
                }
                Rigidbody rigidbody = node.GetComponent<Rigidbody>();
                rigidbody.velocity = dir * bulletSpeed;
         
            }
        }

        // The cooldown is set once per volley, so both bullets of a pair leave in the same frame.
        fireCd = Time.time + fireInterval;

    }




}
