/*
 * Bullet that, on every enable, initialises itself through the base class and starts its timed
 * destruction.
 */
using UnityEngine;

public class PowerShellBullet : AbstractBullet
{
    protected override void OnEnable()
    {
        base.OnEnable();
        InitBullet(this);
        StartDestroyBulletByTimer();
    }
    void Start()
    {

    }
    void Update()
    {
    }

    public override void InitBullet(AbstractBullet bullet)
    {
        base.InitBullet(bullet);
    }

}
