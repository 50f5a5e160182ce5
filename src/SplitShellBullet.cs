/*
 * A pooled bullet that, when enabled, passes SplitBullet as the callback to the base destroy
 * timer. SplitBullet takes two child bullets from the pool at this bullet's position. It sends
 * them upward, one angled right and one left, at the childBulletSpeed configured for the
 * SplitShell weapon.
 */
using UnityEngine;
using DG.Tweening;

public class SplitShellBullet : AbstractBullet
{
    public GameObject childBullet;
    public override void InitBullet(AbstractBullet bullet)
    {
        base.InitBullet(bullet);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        InitBullet(this);
        StartDestroyBulletByTimer(SplitBullet);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void SplitBullet()
    {
        // i=0 gives (0.3,1,0) and i=1 gives (-0.3,1,0), a mirrored pair.
        for (var i = 0; i < 2; i++)
        {
            var child = GameObjectPool.Instance.FetchObject(childBullet);
            child.transform.position = transform.position;
            Vector3 dir = Vector3.up;
            if (i % 2 == 0)
            {
                dir = new Vector3(0.3f, 1, 0);
            }
            else
            {
                dir = new Vector3(-0.3f, 1, 0);
            }
            ///直线前向发射
            var rigid = child.GetComponent<Rigidbody>();
            // The direction is not normalized, so the actual speed is about 1.044 times
            // childBulletSpeed (sqrt(0.09+1)).
            rigid.velocity = dir * Launch.Instance._weaponConfig.GetInfo(WeaponType.SplitShell).childBulletSpeed;

        }
    }

    public float bulletSpeed = 30f;
    protected override void StartDestroyBulletByTimer(System.Action cb)
    {
        base.StartDestroyBulletByTimer(cb);
    }
}
