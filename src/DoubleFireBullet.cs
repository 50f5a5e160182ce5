/*
 * Double-shot bullet that, on every enable, subscribes to clear-screen, sets its power from the
 * DoubleFire constant and starts its lifetime timer.
 */
using UnityEngine;

/*
    双发子弹:
 */

public class DoubleFireBullet : AbstractBullet {
    protected override void OnEnable() {
        base.OnEnable();
        InitBullet(this);
        StartDestroyBulletByTimer();
    }

    private void Start() {
    }

    private void Update() {
    }

    public override void InitBullet(AbstractBullet bullet) {
        base.InitBullet(bullet);
    }
}
