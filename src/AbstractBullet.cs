/*
 * Base pooled bullet: InitBullet sets bulletPower from the player's fire power times a per-weapon
 * constant, and StartDestroyBulletByTimer returns the object to its pool after lifetime seconds.
 * While enabled, the bullet also listens to the player's clear-screen event and returns itself to
 * the pool when that event fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 子弹的基类
 */
public class AbstractBullet : MonoBehaviour {
    
    [Header("子弹的威力")]
    public long bulletPower;

    public float lifetime = 8.0f;

    /// <summary>
    /// The checks run in order, so a subclass of a listed type takes that type's branch. Unlisted
    /// types use SplitShell's childBulletConst. For example, fire power 10 and a constant of 3 give
    /// 30.
    /// </summary>
    public static long CalculPowerByType(AbstractBullet bullet) {
        if (bullet is PowerShellBullet) {
            return Player.Instance.GetFirePower * Launch.Instance._weaponConfig.GetInfo(WeaponType.PowerShell).powerConst;
        } 
        else if (bullet is LaserBullet) {
            return Player.Instance.GetFirePower * Launch.Instance._weaponConfig.GetInfo(WeaponType.Laser).powerConst;
        } 
        else if (bullet is SplitShellBullet) {
            return Player.Instance.GetFirePower * Launch.Instance._weaponConfig.GetInfo(WeaponType.SplitShell).powerConst;   
        } 
        else if (bullet is RotateShellBullet) {
            return Player.Instance.GetFirePower * Launch.Instance._weaponConfig.GetInfo(WeaponType.RotateShell).powerConst;
        }
        else if (bullet is DoubleFireBullet) {
            return Player.Instance.GetFirePower * Launch.Instance._weaponConfig.GetInfo(WeaponType.DoubleFire).powerConst;
        }
        return Player.Instance.GetFirePower * Launch.Instance._weaponConfig.GetInfo(WeaponType.SplitShell).childBulletConst;
    }

    private void Start() {
    }

    private void Update() {
    }

    protected virtual void OnEnable() {
        Player.Instance.ClearScreenEvent += DestroyImmediate;
    }

    protected virtual void OnDisable() {
        // Unsubscribing keeps a pooled, inactive bullet from being returned again on clear-screen.
        Player.Instance.ClearScreenEvent -= DestroyImmediate;
    }

    protected virtual void StartDestroyBulletByTimer(System.Action cb = null) {
        StartCoroutine(DestroySelf(cb));
    }

    public virtual void InitBullet(AbstractBullet bullet) {
        bulletPower = CalculPowerByType(bullet);
    }

    IEnumerator DestroySelf(System.Action cb) {
        yield return new WaitForSeconds(lifetime);

        // The callback runs before the pool return.
        if (cb != null) {
            cb();
        }

        GetComponent<PoolObject>().Return();
    }

    //立马销毁
    private void DestroyImmediate() {
        GetComponent<PoolObject>().Return();
    }
}
