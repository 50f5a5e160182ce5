/*
 * A falling pickup box. On enable it takes a random downward velocity scaled by the Spawner's
 * velocity percent and subscribes to two Player events: one rescales that speed, the other
 * destroys the box on a screen clear. OnDisable removes both subscriptions. On its first contact
 * with the player layer while the scene is playing, it picks a random buff, applies it to the
 * Player, triggers the PlayWindow animation and destroys itself.
 */
using System;
using UnityEngine;

public class LuckBox : MonoBehaviour
{
    /// <summary>
    /// Values 1 to 5 are cast directly to WeaponType, so their order must match it. MaxLenth is the
    /// exclusive bound of the random pick, so None is never chosen.
    /// </summary>
    public enum BuffType
    {
        None,
        PowerShell,
        Laser,
        SplitShell,
        RotateShell,
        DoubleFire,
        AddFirePower,
        AddFireSpeed,
        MaxLenth
    }

    #region Objects

    /// <summary>
    /// Destroy takes effect only later in the frame, so this flag stops a second trigger from
    /// granting another buff.
    /// </summary>
    private bool isTrigger = false;
    /// <summary>
    /// The unscaled base velocity is kept so that every rescale starts from it rather than from the
    /// current speed.
    /// </summary>
    private Vector3 boxVelocity;
    private float rotateSpeed = 30;

    #endregion

    #region Unity回调

    private void Start()
    {
    }

    private void OnEnable()
    {
        Init();
        Player.Instance.ClearScreenEvent += DestorySelf;
        Player.Instance.OnUpdateVelocityEvent += ChangeVelocity;
    }

    private void OnDisable()
    {
        Player.Instance.ClearScreenEvent -= DestorySelf;
        Player.Instance.OnUpdateVelocityEvent -= ChangeVelocity;
    }

    private void DestorySelf()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
    }

    #endregion

    #region Method

    public void Init()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();

        // Example: an x of 0.2 gives (0.6, -3, 0) after the factor of 3, and a velocityPercent of
        // 0.5 gives a final velocity of (0.3, -1.5, 0).
        Vector3 v = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), -1.0f, 0);
        v.z = 0;
        boxVelocity = 3.0f * v;
        rigidbody.velocity = boxVelocity * Spawner.Instance.velocityPercent;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!SceneManager.Instance.isPlaying)
        {
            return;
        }
        if (isTrigger)
        {
            return;
        }

        if (other.gameObject.layer == Layer.player)
        {
            isTrigger = true;
            SoundSys.Instance.PlaySoundByType(SoundType.eatBuff, 1, 1, 0f);
            // The integer Random.Range excludes its upper bound, so the index is 1 to 7.
            int index = UnityEngine.Random.Range(1, (int)BuffType.MaxLenth);

            BuffType type = (BuffType)index;

            BuffShowType showType = BuffShowType.Normal;
            switch (type)
            {
                case BuffType.PowerShell:
                case BuffType.Laser:
                case BuffType.SplitShell:
                case BuffType.RotateShell:
                case BuffType.DoubleFire:
                    // showType stays Normal unless GetWeaponBuff sets it.
                    Player.Instance.GetWeaponBuff((WeaponType)index, out showType);
                    break;
                case BuffType.AddFirePower:
                    Player.Instance.StartAddFirePower();
                    break;
                case BuffType.AddFireSpeed:
                    Player.Instance.StartAddShootSpeed();
                    break;
                case BuffType.MaxLenth:
                    break;
                default:
                    break;
            }

            //添加数字动效

            PlayWindow.Instance.WeaponAnimation(type, showType);
            Destroy(gameObject);
            
        }
    }
   
    /// <summary>
    /// Recomputed from boxVelocity, so repeated events don't compound; the isChange argument does
    /// not change the result.
    /// </summary>
    private void ChangeVelocity(bool isChange)
    {
        if (isChange)
        {

        }
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        rigidbody.velocity = boxVelocity * Spawner.Instance.velocityPercent;
    }
    

    #endregion
}
