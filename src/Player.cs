/*
 * Drives the player's plane: each frame it reads the left mouse button and pointer, drags the
 * plane with a fixed pointer offset, tilts the model toward the drag direction, and fires
 * spread-out bullet groups from a pool while the button is held. InitData must run after Awake and
 * Start to load the model, bullet prefab, bullet level and fire power for the current plane level
 * from PlaneMergeMgr. Pressing and releasing the button also sets Spawner.Instance.velocityPercent
 * to 1 or 0.05, and the fire-power, shoot-speed and left/right weapon buff timers all drain at
 * that rate. Buffs change firePower and groupbulletLevel directly, and their end methods restore
 * both from the plane config. Revive, level-pass flight, death and clear-screen are started from
 * outside through the public methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if more than one Player wakes, the last one to wake is kept.
    /// </summary>
    public static Player Instance;

    private Vector2 screenInp = Vector2.zero;

    private SkinSys _skinSys;
    private WeaponSys _weaponSys;

    private Vector3 start = Vector3.zero;
    private Vector3 end = Vector3.zero;

    private bool fire;
    private bool fire_down;
    private bool fire_prev;
    private bool fire_up;
    private bool started;
    public GameObject bullet;

    public float bulletSpeed = 30f;

    /// <summary>
    /// Holds the Time.time at which FireGroup may fire again. Because it is compared with
    /// Time.time, the shot rate follows fireInterval and not the FixedUpdate step.
    /// </summary>
    private float fireCd = 0;


    public float fireInterval = 0.3f;
    private int bulletArray = 40;

    private List<GameObject> bulletStorage = new List<GameObject>();


    private float startSpacing;

    /// <summary>
    /// This is the bullet level passed to FireGroup, where each 20 levels add one bullet column,
    /// capped at MaxBulletLevel. It is set from planeInfo.shootSpeed and raised by 10 for each
    /// shoot-speed buff.
    /// </summary>
    [Header("子弹数目速度")]
    public int groupbulletLevel = 1;

    [Header("初始化位置")]
    public Transform startTrans;

    /// <summary>
    /// Damage value exposed through GetFirePower. StartAddFirePower doubles it, and it is restored
    /// from the plane config when that buff ends.
    /// </summary>
    long firePower = 1;

    float endSpacing = 0.35f;

    public Action<bool> OnUpdateVelocityEvent;

    double simulationTime;
    double fixedTime = 20;

    [Header("飞机模型")]
    public GameObject flyMode;

    [Header("复活光罩")]
    public GameObject reviveEffectGo;

    float speed = 10;

    private Camera camera;

    private Vector3 _vec3TargetScreenSpace;
    private Vector3 _vec3TargetWorldSpace;

    private Transform _trans;

    private Vector3 _vec3MouseScreenSpace;
    private Vector3 _vec3Offset;

    [Header("子弹起始发射点")]
    public Transform fireOrgPos;

    [Header("死亡粒子特效")]
    public GameObject dieEffectGo;

    public long GetFirePower => firePower;

    int MaxBulletLevel = 300;

    float targetPosY = 12;

    float moveSpeed = 30.0f;

    private void Awake()
    {
        Instance = this;
        _trans = transform;
        _skinSys = GetComponent<SkinSys>();
        _weaponSys = GetComponent<WeaponSys>();
    }

    void Start()
    {
        // Read in Start, so CameraBehavior.Instance must be assigned by then; the drag methods
        // project through this camera.
        camera = CameraBehavior.Instance.camera;
    }

    public void SetBullet(GameObject go)
    {
        bullet = go;
        // Creates 10 instances ahead of time under the pool's bullet root, which FireGroup's
        // FetchObject then hands out.
        GameObjectPool.Instance.InitPrefabs(bullet, 10, GameObjectPoolSys.Instance.bulletRoot);
    }

    public void InitData()
    {
        // All four reads use the current plane level. The firePower and groupbulletLevel set here
        // are the baseline that the buff end methods later restore.
        _skinSys.SetPlaneMode(PlaneMergeMgr.Instance.GetCurPlaneLevel);
        SetBullet(_skinSys.GetBulletPrefab(PlaneMergeMgr.Instance.GetCurPlaneLevel));
        var planeInfo = PlaneMergeMgr.Instance.GetPlaneMergeInfo(PlaneMergeMgr.Instance.GetCurPlaneLevel);
        groupbulletLevel = (int) planeInfo.shootSpeed;
        firePower = (long) planeInfo.shootFire;

        ReSetPos();
    }

    public void ReSetPos()
    {
        transform.localPosition = startTrans.localPosition;
        flyMode.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        if (!SceneManager.Instance.isPlaying) return;
        // Maps the pointer to [-1,1] on each axis, clamps it, then maps it back to pixels, so
        // screenInp ends up as the pointer position clamped to the screen. Example: x at 0.75 of
        // the width gives 0.5, and then (0.5+1)*0.5 = 0.75 of the width again. A pointer past the
        // right edge ends at Screen.width.
        Vector2 screenInp = new Vector2();
        screenInp.x = Mathf.Clamp(
            (Input.mousePosition.x - Screen.width / 2) / Screen.width * 2,
            -1,
            1
        );
        screenInp.y = Mathf.Clamp(
            -(Input.mousePosition.y - Screen.height / 2) / Screen.height * 2,
            -1,
            1
        );
        this.screenInp = screenInp;

        this.screenInp.x = (this.screenInp.x + 1) * 0.5f;
        this.screenInp.y = (-this.screenInp.y + 1) * 0.5f;
        this.screenInp.x *= Screen.width;
        this.screenInp.y *= Screen.height;

        // The edge flags are rebuilt each frame from fire_prev, so fire_down and fire_up are each
        // true for a single frame per press and per release.
        fire_down = false;
        fire_up = false;
        fire = Input.GetMouseButton(0);
        if (fire && !fire_prev)
            fire_down = true;
        if (!fire && fire_prev)
            fire_up = true;

        fire_prev = fire;


        // Control runs only on frames where the button is pressed, held or released, so it sees
        // the edge flags set just above.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            Control();
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Holding the button runs the spawner at full rate. Releasing it drops the rate to 5%,
            // which also slows every buff timer by the same factor.
            Spawner.Instance.velocityPercent = 1;
            OnUpdateVelocityEvent?.Invoke(true);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Spawner.Instance.velocityPercent = 0.05f;
            OnUpdateVelocityEvent?.Invoke(false);
        }

        UpdateAddFirePowerBuffTimer();
        UpdateAddShootSpeedBuffTimer();
        UpdateLeftWeaponBuffTimer();
        UpdateRightWeaponBuffTimer();
        UpdateinvincibleTimer();
    }

    private void FixedUpdate()
    {
        if (!SceneManager.Instance.isPlaying) return;

        // Tries to fire on every physics step while the button is held. FireGroup's fireCd check
        // limits this to one group per fireInterval, which is 0.3 s by default.
        if (Input.GetMouseButton(0))
        {
            FireGroup(groupbulletLevel);
        }
    }

    void InitMoveData()
    {
        // Stores the plane's screen depth and the world offset between the plane and the pointer
        // at that depth. Dragging then moves the plane by the pointer's change instead of snapping
        // it under the pointer.
        _vec3TargetScreenSpace = camera.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            _vec3TargetScreenSpace.z);
        _vec3Offset = _trans.position - camera.ScreenToWorldPoint(_vec3MouseScreenSpace);
    }

    void UpdateMove()
    {
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            _vec3TargetScreenSpace.z);
        _vec3TargetWorldSpace = camera.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;
        // Keeps the plane inside the play area: x within ±7 and y from -19.4 to 5 world units.
        _vec3TargetWorldSpace.x = Mathf.Clamp(_vec3TargetWorldSpace.x, -7f, 7f);
        _vec3TargetWorldSpace.y = Mathf.Clamp(_vec3TargetWorldSpace.y, -19.4f, 5f);
        _trans.position = _vec3TargetWorldSpace;
    }

    void StartFire()
    {
        while (!quit())
        {
            double time = RealTime.time;
            while (simulationTime < time)
            {
                simulationTime += fixedTime;
                Control();
            }
        }
    }

    bool quit()
    {
        return false;
    }


    void Control()
    {
        // A press sets both samples to the current point, so the first held frame sees no
        // horizontal motion.
        if (fire_down)
        {
            started = true;
            start = screenInp;
            end = screenInp;
            InitMoveData();
        }

        if (fire && started)
        {
            start = screenInp;

            UpdateMove();

            // end holds last frame's pointer and start holds this frame's. Moving left by more
            // than 0.5 pixels turns the model toward yaw 210, moving right by that much turns it
            // toward 150, and anything smaller turns it back toward 180.
            if ((end.x - start.x) > 0.5f)
            {
                startRotate(210);
            }
            else if (start.x - end.x > 0.5f)
            {
                startRotate(150);
            }
            else
            {
                startRotate(180);
            }

            end = screenInp;
        }

        if (fire_up && started)
        {
            started = false;
        }

        if (!fire && !started)
        {
            startRotate(180);
        }
    }

    private void startRotate(float end)
    {
        // Moves the model's yaw toward the target by speed*deltaTime of the remaining gap on each
        // call. At 40 fps that is 10*0.025 = 25% per frame.
        Vector3 euler = flyMode.transform.eulerAngles;
        euler.y = Mathf.Lerp(euler.y, end, speed * Time.deltaTime);
        flyMode.transform.eulerAngles = euler;
    }

    private IEnumerator startMove()
    {
        _vec3TargetScreenSpace = camera.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            _vec3TargetScreenSpace.z);
        _vec3Offset = _trans.position - camera.ScreenToWorldPoint(_vec3MouseScreenSpace);
        while (Input.GetMouseButton(0))
        {
            if (!SceneManager.Instance.isPlaying) break;
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = camera.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;
            _vec3TargetWorldSpace.x = Mathf.Clamp(_vec3TargetWorldSpace.x, -8.58f, 8.58f);
            _vec3TargetWorldSpace.y = Mathf.Clamp(_vec3TargetWorldSpace.y, -19.4f, 15.9f);
            _trans.position = _vec3TargetWorldSpace;

            yield return new WaitForFixedUpdate();
        }
    }

    void FireGroup(int num)
    {
        // num is split into columns: num/20+1 base columns, plus one more with a chance of (num%20
        // - 1)*5 percent. Example: num 25 gives 2 columns with remainder 5, so there is a 20%
        // chance of a third. num 21 or 40 never adds one. The 300 cap gives at most 16 base
        // columns.
        if (fireCd > Time.time) return;

        num = Mathf.Min(num, MaxBulletLevel);

        int iGroup = num / 20 + 1;
        int remainder = num % 20;

        int addGroup = remainder - 1;

        int rangeNumber = UnityEngine.Random.Range(0, 100);

        if (rangeNumber < addGroup * 5)
        {
            iGroup += 1;
        }

        // The start and end rows are shifted left by (columns-1)/2 spacings, with integer
        // division, to spread the row around fireOrgPos. For 3 columns the targets sit at -0.35, 0
        // and +0.35 from the muzzle.
        Vector3 start = fireOrgPos.position;
        start.x = fireOrgPos.position.x - ((iGroup - 1) / 2) * startSpacing;

        Vector3 startPosV3 = fireOrgPos.position;

        Vector3 end = fireOrgPos.position;
        end.x = fireOrgPos.position.x - (((iGroup - 1) / 2)) * endSpacing;

        Vector3 endPosV3 = fireOrgPos.position;

        bool isEvenCount = iGroup % 2 == 0;

        for (int j = 0; j < iGroup; j++)
        {
            if (isEvenCount)
            {
                start.x = start.x - startSpacing / 2;
                startPosV3.x = start.x + startSpacing * j;

                end.x = end.x - startSpacing;
                endPosV3.x = end.x + endSpacing * j - (endSpacing / 2);
            }
            else
            {
                startPosV3.x = start.x + startSpacing * j;

                endPosV3.x = end.x + endSpacing * j;
            }

            // Every bullet gets the same velocity along the plane's up axis; only the spawn x and
            // Bullet.targetPos differ between columns.
            GameObject bullet = GameObjectPool.Instance.FetchObject(this.bullet);

            bullet.transform.position = startPosV3;
            Rigidbody rig = bullet.GetComponent<Rigidbody>();
            rig.velocity = transform.up * bulletSpeed;
            bullet.GetComponent<Bullet>().targetPos = endPosV3;
        }

        fireCd = Time.time + fireInterval;
    }

    public void Die()
    {
        // Only the model is hidden and the Player object stays active; ReSetPos turns the model
        // back on.
        flyMode.SetActive(false);
        GameObject dieEffect = Instantiate(dieEffectGo);
        dieEffect.transform.position = this.transform.position;
        dieEffect.SetActive(true);
    }

    public void PlayPassLevel(Action cb)
    {
        StartCoroutine(PassLevelAction(cb));
    }

    private IEnumerator PassLevelAction(Action cb)
    {
        // After a 0.5 s pause, the plane flies straight to y = targetPosY at moveSpeed, then cb is
        // called. Example: from y = -6 the distance is 18, so the flight takes 18/30 = 0.6 s.
        // Clamping timer to period makes the last frame land exactly on the target. If the plane
        // is already at y 12, period is 0, the loop is skipped and cb runs at once.
        yield return new WaitForSeconds(0.5f);
        Vector3 startPos = this.transform.position;

        Vector3 targetPos = new Vector3(startPos.x, targetPosY, startPos.z);

        float period = (targetPos - startPos).magnitude / moveSpeed;
        float timer = 0.0f;
        while (timer < period)
        {
            timer += Time.deltaTime;
            timer = Mathf.Min(timer, period);

            this.transform.position = Vector3.Lerp(startPos, targetPos, timer / period);

            yield return null;
        }

        cb?.Invoke();
    }

    private bool isInvincible;
    public bool InvincibleState => isInvincible;

    private float invincibleTimer;

    public void ReVive()
    {
        StartInvincibleState();
    }

    // 开启无敌状态
    private void StartInvincibleState()
    {
        // Invincibility lasts 2 s. The glow is parented to the model, and its DieTimer is given
        // the same 2 s.
        isInvincible = true;
        invincibleTimer = 2.0f;

        GameObject reviveEffect = Instantiate(reviveEffectGo, flyMode.transform);

        reviveEffect.transform.localPosition = Vector3.zero;

        reviveEffect.GetComponent<DieTimer>().dieTime = invincibleTimer;

        reviveEffect.SetActive(true);
    }

    // 无敌状态中的逻辑
    private void UpdateinvincibleTimer()
    {
        if (!isInvincible)
        {
            return;
        }

        // Unlike the buff timers, this is not scaled by velocityPercent, so invincibility lasts 2
        // s whether or not the button is held.
        invincibleTimer -= Time.deltaTime;

        if (invincibleTimer <= 0)
        {
            EndInvincibleState();
        }
    }

    // 结束无敌状态
    private void EndInvincibleState()
    {
        isInvincible = false;
        invincibleTimer = 0;
    }

    GameObject recycleBullet()
    {
        GameObject bullet = bulletStorage[0];
        bulletStorage.Remove(bullet);
        bullet.SetActive(true);
        return bullet;
    }

    public void DisableBullet(GameObject targetBullet)
    {
        targetBullet.SetActive(false);
        bulletStorage.Add(targetBullet);
    }

    public LuckBox.BuffType curType = LuckBox.BuffType.None;

    /// <summary>
    /// Returns the remaining time as a fraction of the buff's duration. Weapon buffs use the
    /// configured buffCD and the left or right timer. Fire-power and fire-speed buffs divide by the
    /// default 5, and MaxLenth and other types return 0.
    /// </summary>
    public float GetBuffTimer(LuckBox.BuffType type, bool isWeapon_Left = false)
    {
        var duration = 5;
        var timer = 0.0f;
        switch (type)
        {
            case LuckBox.BuffType.PowerShell:
            case LuckBox.BuffType.Laser:
            case LuckBox.BuffType.SplitShell:
            case LuckBox.BuffType.RotateShell:
            case LuckBox.BuffType.DoubleFire:
                duration = _weaponSys._weaponConfig.GetInfo((WeaponType) type).buffCD;
                if (isWeapon_Left)
                {
                    timer = leftWeaponBuffTimer;
                }
                else
                {
                    timer = rightWeaponBuffTimer;
                }

                break;
            case LuckBox.BuffType.AddFirePower:
                timer = addFirePowertimer;
                break;
            case LuckBox.BuffType.AddFireSpeed:
                timer = addShootSpeedTimer;
                break;
            case LuckBox.BuffType.MaxLenth:
                break;
            default:
                break;
        }

        return timer / duration;
    }

    public void GetWeaponBuff(WeaponType type, out BuffShowType showType)
    {
        // WeaponSys picks the side through showType. A Left or Right result starts that side's
        // timer with the weapon's buffCD; any other value starts no timer.
        _weaponSys.GenerateWeaponByType(type, out showType);
        var buffCD = _weaponSys._weaponConfig.GetInfo(type).buffCD;
        if (showType == BuffShowType.Left)
        {
            StartLeftWeaponBuff(buffCD);
        }
        else if (showType == BuffShowType.Right)
        {
            StartRightWeaponBuffTimer(buffCD);
        }
    }

    bool isAddFirePower;
    float addFirePowertimer;

    public void StartAddFirePower()
    {
        isAddFirePower = true;
        addFirePowertimer = 6.0f;

        // Each pickup doubles the power again and restarts the 6 s timer, so two pickups in a row
        // turn a base of 3 into 12.
        firePower = firePower * 2;

        curType = LuckBox.BuffType.AddFirePower;
    }

    private void UpdateAddFirePowerBuffTimer()
    {
        if (!isAddFirePower)
        {
            return;
        }

        // Drains at the spawner's rate: with the button released (0.05), 6 s of buff lasts 120 s
        // of real time.
        addFirePowertimer -= Time.deltaTime * Spawner.Instance.velocityPercent;

        if (addFirePowertimer <= 0)
        {
            EndAddFirePowerBuff();
        }
    }

    private void EndAddFirePowerBuff()
    {
        curType = LuckBox.BuffType.None;

        isAddFirePower = false;
        addFirePowertimer = 0;

        var planeInfo = PlaneMergeMgr.Instance.GetPlaneMergeInfo(PlaneMergeMgr.Instance.GetCurPlaneLevel);
        // Restores the plane's configured value instead of halving it, so any stacked doublings
        // are undone together.
        firePower = (long) planeInfo.shootFire;
    }

    bool isAddShootSpeed = false;
    float addShootSpeedTimer = 0;

    public void StartAddShootSpeed()
    {
        curType = LuckBox.BuffType.AddFireSpeed;

        isAddShootSpeed = true;
        addShootSpeedTimer = 6.0f;
        // Adds 10 levels per pickup. At a base of 15 this moves FireGroup from 1 to 2 base
        // columns.
        groupbulletLevel = groupbulletLevel + 10;
    }

    private void UpdateAddShootSpeedBuffTimer()
    {
        if (!isAddShootSpeed)
        {
            return;
        }

        addShootSpeedTimer -= Time.deltaTime * Spawner.Instance.velocityPercent;

        if (addShootSpeedTimer <= 0)
        {
            EndAddShootSpeedBuff();
        }
    }

    private void EndAddShootSpeedBuff()
    {
        curType = LuckBox.BuffType.None;

        isAddShootSpeed = false;
        addShootSpeedTimer = 0;
        var planeInfo = PlaneMergeMgr.Instance.GetPlaneMergeInfo(PlaneMergeMgr.Instance.GetCurPlaneLevel);
        // Restores the configured level, which removes every +10 from stacked pickups at once.
        groupbulletLevel = (int) planeInfo.shootSpeed;
    }

    bool isLeftWeaponBuff;
    float leftWeaponBuffTimer;

    private void StartLeftWeaponBuff(float timer)
    {
        isLeftWeaponBuff = true;
        leftWeaponBuffTimer = timer;
    }

    private void UpdateLeftWeaponBuffTimer()
    {
        if (!isLeftWeaponBuff)
        {
            return;
        }

        leftWeaponBuffTimer -= Time.deltaTime * Spawner.Instance.velocityPercent;

        if (leftWeaponBuffTimer <= 0)
        {
            EndLeftWeaponBuff();
        }
    }

    private void EndLeftWeaponBuff()
    {
        isLeftWeaponBuff = false;
        leftWeaponBuffTimer = 0;
    }

    bool isRightWeaponBuff;
    float rightWeaponBuffTimer;

    private void StartRightWeaponBuffTimer(float timer)
    {
        isRightWeaponBuff = true;
        rightWeaponBuffTimer = timer;
    }

    private void UpdateRightWeaponBuffTimer()
    {
        if (!isRightWeaponBuff)
        {
            return;
        }

        rightWeaponBuffTimer -= Time.deltaTime * Spawner.Instance.velocityPercent;

        if (rightWeaponBuffTimer <= 0)
        {
            EndRightWeaponBuff();
        }
    }

    private void EndRightWeaponBuff()
    {
        isRightWeaponBuff = false;
        rightWeaponBuffTimer = 0;
    }

    private void CleanAllBuff()
    {
        // Each end method is called whether or not its buff is active. As a result, firePower and
        // groupbulletLevel are reset to the plane config and both weapon timers are reset to 0.
        EndAddFirePowerBuff();
        EndAddShootSpeedBuff();

        EndLeftWeaponBuff();
        EndRightWeaponBuff();
    }


    public Action ClearScreenEvent;

    public void ClearScreen()
    {
        // Listeners run before the buffs are cleared.
        ClearScreenEvent?.Invoke();

        CleanAllBuff();
    }

    public bool GetWeaponBuffTime(WeaponPosType type)
    {
        if (type == WeaponPosType.Left)
        {
            // Returns true when less than 1 s remains, which includes a side with no buff, whose
            // timer is 0.
            return leftWeaponBuffTimer < 1f;
        }
        else
        {
            return rightWeaponBuffTimer < 1f;
        }
    }
}
