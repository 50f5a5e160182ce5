/*
 * Laser shot that, on every enable, plays the laser sound, initialises itself through the base
 * class and starts its timed destruction.
 */
using UnityEngine;

public class LaserBullet : AbstractBullet
{
    protected override void OnEnable()
    {
        base.OnEnable();
        SoundSys.Instance.PlaySoundByType(SoundType.LaserBroken, 1f, 1f, 0);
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
