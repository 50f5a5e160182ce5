/*
 * Bullet that, on every enable, initialises itself, starts timed destruction and grows its effect
 * object to scale 2; hits can drain its power and send it back to its pool.
 */
using UnityEngine;
using System.Collections;

public class RotateShellBullet : AbstractBullet
{

    public GameObject effectObj;

    float target = 2f;
    float speed = 1.5f;

    protected override void OnEnable()
    {
        base.OnEnable();
        InitBullet(this);
        StartDestroyBulletByTimer();
        AddSizeSlowly();
    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void WeakenBulletPower(long num)
    {
        this.bulletPower -= num;
        // Zero or below returns the object to its PoolObject instead of destroying it.
        if (this.bulletPower <= 0)
        {
            GetComponent<PoolObject>().Return();
        }
    }

    public override void InitBullet(AbstractBullet bullet)
    {
        base.InitBullet(bullet);
    }

    public void AddSizeSlowly()
    {
        StartCoroutine(SizeSlolyAdd());
    }

    IEnumerator SizeSlolyAdd()
    {
        Vector3 start = effectObj.transform.localScale;
        float end = target;
        Vector3 endV = new Vector3(target, target, target);
        // Time depends on the x scale only: from 0.5, (2 - 0.5) / 1.5 gives one second; at 2 or
        // more the loop is skipped.
        float period = (end - start.x) / speed;
        float timer = 0;
        while (timer < period)
        {
            timer += Time.deltaTime;
            // The clamp makes the last frame reach the target scale exactly.
            timer = Mathf.Min(timer, period);
            effectObj.transform.localScale = Vector3.Lerp(start, endV, timer / period);
            yield return null;
        }
    }
}
