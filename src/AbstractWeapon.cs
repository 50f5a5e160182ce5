/*
 * Base for weapon components: holds the bullet prefab and its speed, interval and lifetime, which
 * Init fills from a WeaponInfo, plus a coroutine timer that runs an optional callback and then
 * destroys the weapon's GameObject once lifetime seconds pass. Subclasses override Fire and Update
 * to shoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbstractWeapon : MonoBehaviour
{
    protected float fireCd;

    public bool isStartFire;

    [Header("武器类型")]
    public WeaponType weaponType;

    [Header("武器挂载位置类型")]
    public WeaponPosType posType;

    public GameObject bullet;

    public float lifetime = 2.0f;
    public float bulletSpeed = 30.0f;
    public float fireInterval = 0.3f;
    protected bool isChangeVelocity = true;

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {

    }

    // 发射
    public virtual void Fire()
    {
    }

    public virtual void Init(WeaponInfo info,WeaponPosType _posType)
    {
        posType = _posType;
        bulletSpeed = info.bulletSpeed;
        // The skill cooldown becomes the delay between shots and the buff cooldown becomes how
        // long the weapon lasts.
        fireInterval = info.skillCD;
        lifetime = info.buffCD;
    }

    protected virtual void StartDestroyBulletByTimer(System.Action cb = null)
    {
        StartCoroutine(DestroySelf(cb));
    }

    IEnumerator DestroySelf(System.Action cb)
    {
        yield return new WaitForSeconds(lifetime);
        cb?.Invoke();
        Destroy(this.gameObject);
    }


    protected virtual void ChangeVelocity(bool isChange)
    {
        this.isChangeVelocity = isChange;
    }

}
