/*
 * Drives one enemy block: it moves with a Rigidbody, shows its HP as text, takes damage from
 * player bullets, splits into copies on a timer, fires at the player, and on death plays effects
 * and reports to the spawner. A spawner calls InitData or PropertyInitData, which copy stats from
 * an EnemyInfo, roll scale and HP from the HP tier, set the velocity and start the split timer;
 * only after that does Update run hits, bounds, splitting and attacks. OnTriggerEnter sends bullet
 * hits to EnemyHit or ShieldHit by propertyType, and damage flows through UpdateHp or
 * ShieldHpUpdate, with BrokenBehavior when HP reaches zero. Actual velocity is enemyCommonVelocity
 * times the shared Spawner.Instance.velocityPercent. Player events are subscribed in OnEnable and
 * removed in OnDisable.
 */
#pragma warning disable 108
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Pairs a wave index with a position index; it is handed to Spawner.GenerateLuckBox on death,
    /// copied unchanged to split clones, and built as (0, i) for enemies made by DivideEnemy.
    /// </summary>
    [Serializable]
    public class EnemyIndex
    {
        public int waveindex;
        public int index;
        public EnemyIndex(int _wave, int _index)
        {
            waveindex = _wave;
            index = _index;
        }
    }
    /// <summary>
    /// Ordered size and strength tiers: ReturnTargetScale maps each to a scale range,
    /// CalculateHpByHpType to an HP band, and BrokenBehavior to a break sound. None keeps scale 1
    /// and gives 20 HP.
    /// </summary>
    public enum HpType
    {
        None,
        Yellow,
        Green,
        BlueGreen,
        Blue,
        Purple,
        Red
    }
    /// <summary>
    /// BingHit lasts about 0.1 s after StartBingHitBehavior, and Division is held while a clone is
    /// made. Hit feedback only starts from Normal.
    /// </summary>
    public enum State
    {
        BingHit,
        Normal,
        Division,
    }
    /// <summary>
    /// While KnightShield is set, bullet hits go to ShieldHit and drain shieldHp instead of curHP;
    /// ShieldHpUpdate resets it to None once the shield is used up.
    /// </summary>
    public enum PropertyType
    {
        None,
        KnightShield,
    }
    /// <summary>
    /// Read by EnemyMoveWay; Puppet returns without starting any coroutine.
    /// </summary>
    public enum MoveWay
    {
        None,
        Puppet,
        Reverse,
        CrossWise,
    }
    [Header("方块上的数字")]
    public Text textNumber;
    [Header("炸开特效")]
    public GameObject[] brokenEffect;
    [Header("外环模型")]
    public GameObject outerRingMode;
    [Header("光圈")]
    public GameObject maskMode;
    [Header("内部模型")]
    public GameObject insideMode;
    [Header("动画基")]
    public Animator animator;
    /// <summary>
    /// Written by EnemyHit or ShieldHit before StartBingHitBehavior, which passes it on to
    /// HitEffect, so it must be set first.
    /// </summary>
    Vector3 _effectPos;
    /// <summary>
    /// Property prefab ids: 0 is skipped and id n uses modeList[n - 1] in CreateEnemyProperty.
    /// </summary>
    List<int> skillId = new List<int>();
    [Header("分裂的时间间隔")]
    public float divisiontimeer = 13;
    [Header("移动的速度")]

    public float moveSpeed = 1;
    [Header("分裂的次数")]
    public int divisionNum = 1;
    private float divisionCD;

    private Rigidbody _rigidbody;
    public long curHP = 10;
    private State _state;
    [HideInInspector]
    public int waveFlag = 1;
    [Header("血量类型")]
    public HpType hpType = HpType.None;
    [HideInInspector]
    public long shieldHp = 0;
    [HideInInspector]
    public PropertyType propertyType = PropertyType.None;
    /// <summary>
    /// Raised once when shieldHp drops to zero or below; propertyType is then None, which blocks
    /// any second call.
    /// </summary>
    public Action OnHideShieldEvent;

    public Action OnBrokenBehaviorEvent;
    /// <summary>
    /// Degrees per second for the outer ring; the int overload of Random.Range gives 20 to 79.
    /// </summary>
    private float rotateSpeed;
    /// <summary>
    /// Keeps Update idle until one of the init methods has filled in the stats.
    /// </summary>
    private bool isDoneInit = false;
    /// <summary>
    /// Per-level HP unit; the tier bands are sixths of baseNum times the level.
    /// </summary>
    int baseNum = 500;
    /// <summary>
    /// Spawn direction in degrees for _Spawner, cycling from 225 up to 315 and back.
    /// </summary>
    private float angle = 225f;

    [HideInInspector]
    public Vector3 enemyCommonVelocity;
    [Header("攻击速度")]
    public float bulletSpeed = 30f;
    [Header("攻击间隔")]
    public float fireInterval = 3f;
    /// <summary>
    /// Set to isStartFire by UpdateEnemyVelocity.
    /// </summary>
    bool isStopDivision = false;
    public EnemyIndex index;
    #region 属性组件
    List<EnemyProperty> propertyList;
    #endregion
    /// <summary>
    /// InitData does not refresh the text itself. When it is called right after Instantiate, as in
    /// Division and _Spawner, Start runs later and shows the HP it set.
    /// </summary>
    private void Start()
    {
        UpdateMeshText();
    }
    private void OnEnable()
    {
        var r = UnityEngine.Random.Range(0, 100);

        // Cached here because StartBingHitBehavior, Division and the velocity handlers use
        // _rigidbody directly.
        _rigidbody = GetComponent<Rigidbody>();
        _state = State.Normal;
        // Needs Player.Instance to exist when the block is enabled; OnDisable removes both
        // handlers, so a destroyed block is not called again.
        Player.Instance.ClearScreenEvent += DestorySelf;
        Player.Instance.OnUpdateVelocityEvent += UpdateEnemyVelocity;
    }
    private void OnDisable()
    {
        Player.Instance.ClearScreenEvent -= DestorySelf;
        Player.Instance.OnUpdateVelocityEvent -= UpdateEnemyVelocity;
        // Also runs when the object is destroyed, so property children are cleaned up on death, on
        // screen clear and on disable.
        DestroyEnemyProperty();
    }
    private void DestorySelf()
    {
        // Handler for the screen-clear event: it destroys the block without BrokenBehavior, so no
        // counters, sounds or loot are produced.
        Destroy(gameObject);
    }
    private void Update()
    {
        if (!isDoneInit) return;
        // A new random axis is chosen each frame, so the ring tumbles instead of spinning about a
        // fixed axis.
        outerRingMode.transform.Rotate(new Vector3(UnityEngine.Random.Range(20, 60), UnityEngine.Random.Range(20, 60), UnityEngine.Random.Range(20, 60)), rotateSpeed * Time.deltaTime);

        UpdateBingHitTimer();
        CheckOverFlow();
        UpdateDivisionTimer();
        // Called every frame but returns at once until fireCd has passed.
        Attack();
        if (Input.GetKeyDown(KeyCode.H))
        {
            var r = GetComponent<Rigidbody>();
            r.velocity = Vector3.zero;
        }

    }
    /// <summary>
    /// 普通boss初始化方法
    /// </summary>
    /// <param name="info"></param>
    /// <param name="_curWaveFlag"></param>
    /// <param name="_index"></param>
    /// <param name="offset"></param>
    /// <param name="hpNum"></param>
    public void InitData(EnemyInfo info, int _curWaveFlag, EnemyIndex _index, float offset = 0, long hpNum = 0, float divisionScale = 10)
    {
        // hpType must be assigned first because ReturnTargetScale and CalculateHpByHpType both
        // depend on it.
        hpType = info.hpType;
        waveFlag = _curWaveFlag;
        index = _index;
        var targetScale = ReturnTargetScale();
        // hpNum 0 means "roll from the tier band"; Division passes the parent's curHP so the clone
        // keeps the same HP, not half.
        curHP = hpNum == 0 ? CalculateHpByHpType(hpType) : hpNum;
        divisiontimeer = info.divisionseconds;
        moveSpeed = info.speed;
        divisionNum = info.divisionNum;
        skillId = info.skillId;
        bulletSpeed = info.attackSpeed;
        fireInterval = info.attackCd;
        enemyAttackType = info.enemyAttackType;
        bulletNum = info.bulletNum;
        // The first shot comes one full interval after spawning, for example 3 s after init when
        // attackCd is 3.
        fireCd = Time.time + fireInterval;


        rotateSpeed = UnityEngine.Random.Range(20, 80);
        Rigidbody r = GetComponent<Rigidbody>();

        // Offset 2, a roll of 0.6 and a negative sign give (-1.2, -1, 0), which normalizes to
        // about (-0.77, -0.64, 0); offset 0 heads straight down.
        Vector3 direction = new Vector3(offset * UnityEngine.Random.Range(0.5f, 0.7f) * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1), -1, 0);
        direction.z = 0;
        direction = direction.normalized;
        enemyCommonVelocity = info.speed * direction;
        // Speed 4 with velocityPercent 0.05 moves at 0.2 units per second until the multiplier
        // changes.
        r.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        // 10 is the "use tier scale" value. Division resets both objects to Vector3.one and passes
        // 1, so a clone keeps unit scale; otherwise the tier factor multiplies the prefab scale,
        // for example 2 × 0.75 = 1.5.
        if (divisionScale == 10)
        {
            transform.localScale = targetScale * transform.localScale;
        }
        else
        {
            transform.localScale = divisionScale * (transform.localScale);
        }
        EnemyMaterialControl();

        // Setting the timer before isDoneInit means the first Update already counts down a full
        // divisiontimeer.
        StartDivisionTimer();
        isDoneInit = true;
        // Property children are created last, after every stat is set, and each receives this
        // enemy in its InitData.
        CreateEnemyProperty();
    }
    /// <summary>
    /// 骑士boss初始化方法
    /// </summary>
    /// <param name="info"></param>
    /// <param name="_curWaveFlag"></param>
    /// <param name="_index"></param>
    /// <param name="speedVec"></param>
    /// <param name="hpNum"></param>
    public void PropertyInitData(EnemyInfo info, int _curWaveFlag, EnemyIndex _index,Vector3 speedVec, long hpNum = 0)
    {
        // Same setup as InitData, except the direction comes from speedVec, the tier scale is
        // always applied and the speed then decays from three times its base.
        hpType = info.hpType;
        waveFlag = _curWaveFlag;
        index = _index;
        var targetScale = ReturnTargetScale();
        curHP = hpNum == 0 ? CalculateHpByHpType(hpType) : hpNum;
        divisiontimeer = info.divisionseconds;
        moveSpeed = info.speed;
        divisionNum = info.divisionNum;
        skillId = info.skillId;
        bulletSpeed = info.attackSpeed;
        fireInterval = info.attackCd;
        enemyAttackType = info.enemyAttackType;
        bulletNum = info.bulletNum;
        fireCd = Time.time + fireInterval;


        rotateSpeed = UnityEngine.Random.Range(20, 80);
        Rigidbody r = GetComponent<Rigidbody>();

        Vector3 direction = speedVec;
        // Z is cleared before normalizing so motion stays in the XY plane; a zero speedVec
        // normalizes to a zero vector.
        direction.z = 0;
        direction = direction.normalized;
        enemyCommonVelocity = info.speed * direction;
        r.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        transform.localScale = targetScale * (transform.localScale);

        EnemyMaterialControl();

        StartDivisionTimer();
        isDoneInit = true;
        CreateEnemyProperty();
        // Overrides the velocity just set, starting one frame later.
        StartCoroutine(MoveSpeedDecreaseDown());
    }
    /// <summary>
    /// 按血量类型缩小病毒
    /// </summary>
    /// <returns></returns>
    private float ReturnTargetScale()
    {
        // The tier ranges do not overlap and rise with the tier, so a bigger block means a
        // stronger tier; None and unknown values keep 1.
        float targetScale = 1;
        switch (hpType)
        {
            case HpType.None:
                break;
            case HpType.Yellow:
                targetScale = UnityEngine.Random.Range(0.7f, 0.8f);
                break;
            case HpType.Green:
                targetScale = UnityEngine.Random.Range(0.85f, 0.95f);
                break;
            case HpType.BlueGreen:
                targetScale = UnityEngine.Random.Range(1, 1.1f);
                break;
            case HpType.Blue:
                targetScale = UnityEngine.Random.Range(1.15f, 1.25f);
                break;
            case HpType.Purple:
                targetScale = UnityEngine.Random.Range(1.3f, 1.4f);
                break;
            case HpType.Red:
                targetScale = UnityEngine.Random.Range(1.45f, 1.55f);
                break;
            default:
                break;
        }
        return targetScale;
    }
    /// <summary>
    /// 病毒初始化时速度逐渐衰减
    /// </summary>
    /// <returns></returns>
    IEnumerator MoveSpeedDecreaseDown()
    {
        // Starts at 3 × moveSpeed and loses 10 units per second each second, so moveSpeed 4 goes
        // from 12 to 4 in about 0.8 s. The direction comes from the current velocity, so a zero
        // velocity at that point stays zero until the loop ends.
        yield return null;
        var rigid = GetComponent<Rigidbody>();
        float curSpeed = moveSpeed * 3;

        while (curSpeed > moveSpeed)
        {
            curSpeed -= Time.deltaTime * 10;
            rigid.velocity = curSpeed * Spawner.Instance.velocityPercent * rigid.velocity.normalized;
            // Yielding a plain value waits a single frame.
            yield return Time.deltaTime;
        }
        // Snaps to the exact base velocity so the last step's overshoot below moveSpeed is not
        // kept.
        rigid.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
    }
    /// <summary>
    /// 创建属性组件
    /// </summary>
    void CreateEnemyProperty()
    {
        // Each instance is parented to the enemy with its local transform reset, then initialized
        // and stored so DestroyEnemyProperty can remove it.
        if (skillId == null || skillId.Count == 0) return;
        propertyList = new List<EnemyProperty>();

        var list = Launch.Instance._enemyPropertyListConfig;
        for (int i = 0; i < skillId.Count; i++)
        {
            if (skillId[i] == 0) continue;
            var go = Instantiate(list.modeList[skillId[i] - 1], transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<EnemyProperty>().InitData(this, Launch.Instance._enemyListConfig, Launch.Instance._enemyConfig);
            go.SetActive(true);
            propertyList.Add(go.GetComponent<EnemyProperty>());
        }
    }
    /// <summary>
    /// 删除属性组件
    /// </summary>
    void DestroyEnemyProperty()
    {
        if (propertyList == null || propertyList.Count == 0) return;
        // Walks backward and asks each property to remove itself through its own DestroySelf.
        for (int i = propertyList.Count - 1; i >= 0; i--)
        {
            propertyList[i].DestroySelf();
        }
    }
    private void CutHp(long iCutHP)
    {
        // No clamp, so HP can go negative, for example 5 − 12 = −7; UpdateHp treats anything at or
        // below 0 as broken.
        curHP -= iCutHP;
    }


    #region 玩家子弹击中敌方方块时做处理
    /// <summary>
    /// 玩家子弹击中敌方方块时同意处理
    /// </summary>
    private void UpdateEnemyState()
    {
        // Fallback for plain bullets: generic hit effect, then the player's current fire power as
        // damage.
        StartBingHitBehavior(Spawner.Instance.hitEffect);
        EnemyMaterialControl();
        UpdateHp(Player.Instance.GetFirePower);
    }
    /// <summary>
    /// 根据子弹伤害扣除相应血量
    /// </summary>
    /// <param name="leftHp"></param>
    private void UpdateHp(long leftHp)
    {
        // Zero or negative damage is logged and ignored. The isBroken check stops hits that arrive
        // after death in the same frame from breaking the block twice.
        if (leftHp <= 0)
        {
            Debugger.LogError("伤害不能为负数，请检查!");
            return;
        }
        if (isBroken) return;
        CutHp(leftHp);

        // The text refreshes before the death check, so a killing hit briefly shows zero or a
        // negative value.
        UpdateMeshText();
        if (curHP <= 0)
        {
            BrokenBehavior();
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Bullets hit shield or body by propertyType. Touching the player ends the game unless the
        // player is invincible or play has stopped. Enemy-to-enemy contact does nothing.
        if (other.gameObject.layer == Layer.bullet)
        {
            if (this.propertyType == PropertyType.None)
            {
                EnemyHit(other);
            }
            else if (this.propertyType == PropertyType.KnightShield)
            {
                ShieldHit(other);
            }

        }
        else if (other.gameObject.layer == Layer.player)
        {
            if (Player.Instance.InvincibleState || !SceneManager.Instance.isPlaying)
            {
                return;
            }
            SoundSys.Instance.PlaySoundByType(SoundType.die, 1.0f, 1.0f, 0.0f);
            SceneControl.Instance.GameOver();
        }
        else if (other.gameObject.layer == Layer.Enemy)
        {
        }
    }
    /// <summary>
    /// 护盾类骑士子弹相关
    /// </summary>
    /// <param name="other"></param>
    void ShieldHit(Collider other)
    {
        // Mirrors EnemyHit, but each branch damages shieldHp; curHP is left unchanged. The effect
        // point is moved down 1 and −3 on z from the bullet.
        _effectPos = other.transform.position + new Vector3(0f, -1f, -3);

        var bullet = other.gameObject.transform.GetComponentInParent<AbstractBullet>();
        // Laser and rotate bullets are not returned to the pool here, so they stay in play after
        // hitting.
        if (bullet is PowerShellBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.PowerShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.powerHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            ShieldHpUpdate(bullet.bulletPower);
        }
        else if (bullet is LaserBullet)
        {
            _effectPos = other.transform.position;
            StartBingHitBehavior(Spawner.Instance.laserShellHitEffect);
            EnemyMaterialControl();
            ShieldHpUpdate(bullet.bulletPower);
        }
        else if (bullet is SplitShellBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.SplitShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.splitShellHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            ShieldHpUpdate(bullet.bulletPower);
        }
        else if (bullet is RotateShellBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.RotateShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.rotateShellHitEffect);
            EnemyMaterialControl();
            ShieldHpUpdate(bullet.bulletPower);
            ((RotateShellBullet)bullet).WeakenBulletPower(curHP);
        }
        else if (bullet is SplitShellChildBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.SplitShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.splitShellHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            ShieldHpUpdate(bullet.bulletPower);
        }
        else if (bullet is DoubleFireBullet)
        {
            SoundSys.Instance.PlaySoundHit();
            StartBingHitBehavior(Spawner.Instance.doubleFireHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            // DoubleFire and unknown bullets deal the player's fire power, not their own
            // bulletPower.
            ShieldHpUpdate(Player.Instance.GetFirePower);
        }
        else
        {
            SoundSys.Instance.PlaySoundHit();
            other.GetComponent<PoolObject>().Return();
            StartBingHitBehavior(Spawner.Instance.hitEffect);
            EnemyMaterialControl();
            ShieldHpUpdate(Player.Instance.GetFirePower);
        }
    }
    /// <summary>
    /// Returns when no shield is active. Overflow does not reach curHP: a shield of 3 hit for 10
    /// ends at −7 with HP untouched, and the next hits go to EnemyHit.
    /// </summary>
    private void ShieldHpUpdate(long leftHp)
    {
        if (leftHp <= 0)
        {
            Debugger.LogError("伤害不能为负数，请检查!");
            return;
        }
        if (this.propertyType == PropertyType.None) return;
        shieldHp -= leftHp;
        if (shieldHp <= 0)
        {
            propertyType = PropertyType.None;
            if (OnHideShieldEvent != null)
            {
                OnHideShieldEvent();
            }
        }

    }
    /// <summary>
    /// 攻击类普通方块碰撞子弹处理
    /// </summary>
    /// <param name="other"></param>
    void EnemyHit(Collider other)
    {
        // Bullet subtypes choose the sound, effect and pool return; all but DoubleFire and the
        // fallback use the bullet's own bulletPower.
        _effectPos = other.transform.position + new Vector3(0f, -1f, -3);

        var bullet = other.gameObject.transform.GetComponentInParent<AbstractBullet>();
        if (bullet is PowerShellBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.PowerShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.powerHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            UpdateHp(bullet.bulletPower);
        }
        else if (bullet is LaserBullet)
        {
            _effectPos = other.transform.position;
            StartBingHitBehavior(Spawner.Instance.laserShellHitEffect);
            EnemyMaterialControl();
            UpdateHp(bullet.bulletPower);
        }
        else if (bullet is SplitShellBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.SplitShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.splitShellHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            UpdateHp(bullet.bulletPower);
        }
        else if (bullet is RotateShellBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.RotateShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.rotateShellHitEffect);
            EnemyMaterialControl();
            UpdateHp(bullet.bulletPower);
            ((RotateShellBullet)bullet).WeakenBulletPower(curHP);
        }
        else if (bullet is SplitShellChildBullet)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.SplitShellBroken, 1.0f, 1.0f, 0f);
            StartBingHitBehavior(Spawner.Instance.splitShellHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            UpdateHp(bullet.bulletPower);
        }
        else if (bullet is DoubleFireBullet)
        {
            SoundSys.Instance.PlaySoundHit();
            StartBingHitBehavior(Spawner.Instance.doubleFireHitEffect);
            other.GetComponent<PoolObject>().Return();
            EnemyMaterialControl();
            UpdateHp(Player.Instance.GetFirePower);
        }
        else
        {
            SoundSys.Instance.PlaySoundHit();
            other.GetComponent<PoolObject>().Return();
            UpdateEnemyState();
        }
    }
    /// <summary>
    /// 击中时处理的一系列行为
    /// </summary>
    /// <param name="_effect"></param>
    public void StartBingHitBehavior(GameObject _effect)
    {
        // Feedback starts only from Normal, so hits during the 0.1 s freeze or a split skip the
        // effect and freeze, while the callers still apply damage.
        if (_state != State.Normal) return;
        isBingHit = true;
        bingHitTimer = 0.1f;
        HitEffect(_effect);
        animator.CrossFade("EnemyHit", 0.1f);
        bHitBeforVel = _rigidbody.velocity;
        // In BigBoss stages the block keeps moving when hit; elsewhere it stops for the freeze.
        if (Spawner.Instance.CurStageType != StageType.BigBoss)
        {
            _rigidbody.velocity = Vector3.zero;
        }
        _state = State.BingHit;
    }
    /// <summary>
    /// Set once by BrokenBehavior; guards both UpdateHp and BrokenBehavior from running the death
    /// path twice.
    /// </summary>
    bool isBroken = false;
    bool isBingHit = false;
    float bingHitTimer = 0f;
    Vector3 bHitBeforVel;
    /// <summary>
    /// Shared by the three step coroutines of the scale animation.
    /// </summary>
    Vector3 _scaleVec;
    Vector3 _from;
    Vector3 _to;
    Coroutine _curCorotine;
    /// <summary>
    /// At 60 frames per second the 0.1 s freeze lasts about six frames.
    /// </summary>
    private void UpdateBingHitTimer()
    {
        if (!isBingHit) return;
        bingHitTimer -= Time.deltaTime;
        if (bingHitTimer <= 0f)
        {
            StopBingHitBehavior();

        }
    }
    /// <summary>
    /// 停止击中后续相关表现
    /// </summary>
    void StopBingHitBehavior()
    {
        // Restores the base velocity, not the velocity saved at the hit, so motion from other
        // coroutines is replaced.
        _state = State.Normal;
        isBingHit = false;
        bingHitTimer = 0;

        if (Spawner.Instance.CurStageType != StageType.BigBoss)
        {
            _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        }
    }
    /// <summary>
    /// Event handler that sets the global multiplier to 1 when the player starts firing and 0.05
    /// when firing stops, then applies it to this block; every subscribed block writes the same
    /// value. BigBoss stages ignore it.
    /// </summary>
    void UpdateEnemyVelocity(bool isStartFire)
    {
        if (Spawner.Instance.CurStageType == StageType.BigBoss)
        {
            return;
        }
        if (isStartFire)
        {
            Spawner.Instance.velocityPercent = 1;
        }
        else
        {
            Spawner.Instance.velocityPercent = 0.05f;
        }
        isStopDivision = isStartFire;
        _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
    }
    #region Broken
    /// <summary>
    /// 生成特效
    /// </summary>
    /// <param name="_effect"></param>
    void HitEffect(GameObject _effect)
    {
        // Reads _effectPos, so the hit handler must set it before calling.
        GameObjectPool.Instance.FetchParticleSystem(_effect, _effectPos, Quaternion.identity);
    }
    /// <summary>
    /// 爆破行为
    /// </summary>
    void BrokenBehavior()
    {
        // The HP check and the isBroken flag make this run only once per block.
        if (curHP <= 0)
        {
            if (this.isBroken) return;
            this.isBroken = true;
            AndroidUtil.Instance.OnVibrate(30);
            switch (hpType)
            {
                case HpType.None:
                case HpType.Yellow:
                    SoundSys.Instance.PlaySoundByType(SoundType.broken_1, 1.0f, 1.0f, 0f);
                    break;
                case HpType.Green:
                    SoundSys.Instance.PlaySoundByType(SoundType.broken_2, 1.0f, 1.0f, 0f);
                    break;
                case HpType.BlueGreen:
                    SoundSys.Instance.PlaySoundByType(SoundType.broken_3, 1.0f, 1.0f, 0f);
                    break;
                case HpType.Blue:
                    SoundSys.Instance.PlaySoundByType(SoundType.broken_4, 1.0f, 1.0f, 0f);
                    break;
                case HpType.Purple:
                    SoundSys.Instance.PlaySoundByType(SoundType.broken_5, 1.0f, 1.0f, 0f);
                    break;
                case HpType.Red:
                    SoundSys.Instance.PlaySoundByType(SoundType.broken_6, 1.0f, 1.0f, 0f);
                    break;
                default:
                    break;
            }
            // Counters change before CheckIsDone, so the final kill counts toward finishing the
            // level.
            Spawner.Instance.curWave_ClearNum++;
            SceneManager.Instance.AddEnemyNum(-1);
            CameraBehavior.Instance.VibrateCamera(2.6f, 0.2f);
            // brokenEffect must be non-empty: Range(0, 0) returns 0 and index 0 would not exist.
            // The effect is scaled to four times the block.
            var go = GameObjectPool.Instance.FetchParticleSystem(brokenEffect[UnityEngine.Random.Range(0, brokenEffect.Length)], transform.position + Vector3.back * 3, Quaternion.identity);
            go.transform.localScale = 4 * this.transform.localScale;
            if (OnBrokenBehaviorEvent != null)
            {
                OnBrokenBehaviorEvent();
            }

            Spawner.Instance.GenerateLuckBox(this.transform, index);
            Spawner.Instance.UpdateFireNextWaveEnemy();
            if (Spawner.Instance.CheckIsDone())
            {
                SceneControl.Instance.PassLevel();
            }
            PlayWindow.Instance.BarFillRefresh(CalculRemainingNum());
            // Destroy triggers OnDisable, which removes the event handlers and property children.
            Destroy(gameObject);
        }
    }

    #endregion
    public int CalculRemainingNum()
    {
        // divisionNum 3 gives 8, and 0 gives 1.
        return (int)Mathf.Pow(2, divisionNum);
    }

    /// <summary>
    /// 病毒分裂动画
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    IEnumerator EnemyScaleAnimationQueue(Vector3 from, Vector3 to)
    {
        // Each step moves 70% of the way toward its target over one frame, for example from 1 to a
        // target of 0.5 lands at 0.65; the saved scale is restored at the end.
        _scaleVec = transform.localScale;
        _from = from;
        _to = to;
        yield return StartCoroutine(step1());
        yield return StartCoroutine(step2());
        yield return StartCoroutine(step3());
        transform.localScale = _scaleVec;
    }
    IEnumerator step1()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, _from, 0.7f);
        // Waiting Time.deltaTime seconds lasts about one frame.
        yield return new WaitForSeconds(Time.deltaTime);
    }
    IEnumerator step2()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, _to, 0.7f);
        yield return new WaitForSeconds(Time.deltaTime);
    }
    IEnumerator step3()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, _scaleVec, 0.7f);
        yield return new WaitForSeconds(Time.deltaTime);
    }
    private void StartDivision()
    {
        // With no splits left, the timer keeps running but nothing happens.
        if (divisionNum <= 0) return;
        StartCoroutine(Division());
    }
    IEnumerator Division()
    {
        // Freezes the block and sets its scale to one before cloning, so the clone copies unit
        // scale.
        _state = State.Division;
        _rigidbody.velocity = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        var go = Instantiate(gameObject, transform.position, Quaternion.identity);
        SceneManager.Instance.AddEnemyNum(1);
        // Lowered before the info is built, so parent and clone both keep the same reduced count.
        divisionNum--;
        go.transform.SetParent(Spawner.Instance.virusRootPos);
        go.transform.localScale = Vector3.one;
        EnemyInfo info = new EnemyInfo(hpType, divisiontimeer, moveSpeed, divisionNum, skillId, fireInterval, bulletSpeed, enemyAttackType, bulletNum);
        // The clone's InitData sets a downward velocity, which the following lines replace.
        go.GetComponent<Enemy>().InitData(info, waveFlag, index, 0, curHP, this.transform.localScale.x);
        var rigid = go.GetComponent<Rigidbody>();
        float power = moveSpeed;
        // x is 0.3 to 0.5 and the vector is not normalized, so speed is about 1.04 to 1.12 times
        // moveSpeed; the clone goes up and to the right, and the parent goes the opposite way.
        Vector3 direction = new Vector3(UnityEngine.Random.Range(0.3f, 0.5f), 1f, 0f);
        direction.z = 0;
        rigid.velocity = power * direction * Spawner.Instance.velocityPercent;
        go.GetComponent<Enemy>().enemyCommonVelocity = power * direction;
        _rigidbody.velocity = -(power * direction) * Spawner.Instance.velocityPercent;
        enemyCommonVelocity = -(power * direction);
        _state = State.Normal;
        yield return null;
    }
    IEnumerator DivisionAnimation()
    {
        for (var i = 0; i < 3; i++)
        {
            yield return StartCoroutine(EnemyScaleAnimationQueue(_scaleVec * 0.5f, _scaleVec * 1.4f));
        }
    }
    /// <summary>
    /// 越位处理
    /// </summary>
    private void CheckOverFlow()
    {
        // Outside x ±12 or y −25 to 10 the block jumps to a random x in −8 to 8 at y 5, keeping z
        // and its velocity; for example y −26 becomes y 5.
        Vector3 point = this.transform.position;
        if (point.x < -12f || point.x > 12f || point.y < -25f || point.y > 10f)
        {
            this.transform.position = new Vector3(UnityEngine.Random.Range(-8f, 8f), 5f, point.z);
        }
    }
    /// <summary>
    /// 计算敌方方块血量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private long CalculateHpByHpType(HpType type)
    {
        // At level 3 the unit is 1500 and a sixth is 250: Red is 1251–1500, Purple 1001–1250, Blue
        // 751–1000, BlueGreen 501–750, Green 251–500 and Yellow 1–250. Integer division floors the
        // sixth, so level 1 uses 83.
        long _downHp = 20;
        long _upHp = 20;
        long _curLevel = SceneManager.Instance.CurLevel;
        switch (type)
        {
            case HpType.Red:
                _downHp = (baseNum * _curLevel / 6) * 5 + 1;
                _upHp = (baseNum * _curLevel);
                break;
            case HpType.Purple:
                _downHp = (baseNum * _curLevel / 6) * 4 + 1;
                _upHp = (baseNum * _curLevel / 6) * 5;
                break;
            case HpType.Blue:
                _downHp = (baseNum * _curLevel / 6) * 3 + 1;
                _upHp = (baseNum * _curLevel / 6) * 4;
                break;
            case HpType.BlueGreen:
                _downHp = (baseNum * _curLevel / 6) * 2 + 1;
                _upHp = (baseNum * _curLevel / 2);
                break;
            case HpType.Green:
                _downHp = (baseNum * _curLevel / 6) + 1;
                _upHp = (baseNum * _curLevel / 3);
                break;
            case HpType.Yellow:
                _downHp = 1;
                _upHp = (baseNum * _curLevel / 6);
                break;
            default:
                break;
        }
        // The long bounds pick the float overload of Random.Range, which includes both ends, and
        // the cast truncates.
        return (long)UnityEngine.Random.Range(_downHp, _upHp);
    }
    /// <summary>
    /// 方块分裂时的类型
    /// </summary>
    private HpType GetVirusType()
    {
        // Thresholds are sixths of baseNum times the level squared; at level 2 a sixth is 333, so
        // Red needs more than 1665 and Yellow covers 333 and below.
        HpType _type = HpType.Red;
        var curLevel = SceneManager.Instance.CurLevel * SceneManager.Instance.CurLevel;
        if (curHP > baseNum * curLevel / 6 * 5)
        {
            _type = HpType.Red;
        }
        else if (curHP > baseNum * curLevel / 6 * 4)
        {
            _type = HpType.Purple;
        }
        else if (curHP > baseNum * curLevel / 6 * 3)
        {
            _type = HpType.Blue;
        }
        else if (curHP > baseNum * curLevel / 6 * 2)
        {
            _type = HpType.BlueGreen;
        }
        else if (curHP > baseNum * curLevel / 6)
        {
            _type = HpType.Green;
        }
        else
        {
            _type = HpType.Yellow;
        }
        return _type;
    }
    #region MyRegion
    private void EnemyMaterialControl()
    {
    }
    #endregion
    #region 分裂
    /// <summary>
    /// 开始分裂
    /// </summary>
    void StartDivisionTimer()
    {
        // Resets the countdown to the full interval.
        divisionCD = divisiontimeer;
        isDivisionTimer = true;
    }
    bool isDivisionTimer = false;
    /// <summary>
    /// 刷新分裂时间
    /// </summary>
    void UpdateDivisionTimer()
    {
        // The countdown pauses while play has stopped and restarts after every expiry, for example
        // every 13 s.
        if (!isDivisionTimer) return;
        if (!SceneManager.Instance.isPlaying)
        {
            return;
        }
        divisionCD -= Time.deltaTime;
        if (divisionCD <= 0)
        {
            StartDivision();
            divisionCD = divisiontimeer;
        }
    }
    #endregion

    #endregion

    //enemy 数量文字
    public void UpdateMeshText()
    {
        // Called from Start and after each HP change; Common.ConvertIntToString formats the value.
        textNumber.text = Common.ConvertIntToString(curHP);
    }
    #region 移动方式
    private void EnemyMoveWay(MoveWay _way)
    {
        switch (_way)
        {
            case MoveWay.None:
                break;
            case MoveWay.Puppet:
                return;
            case MoveWay.Reverse:
                StartCoroutine(EnemyMoveWayForReverse());
                break;
            case MoveWay.CrossWise:
                StartCoroutine(EnemyMoveWayForCrossWise());
                break;
            default:
                break;
        }
    }
    IEnumerator EnemyMoveWayForPuppet(bool isChange)
    {
        // After 2 s it drifts sideways at a random speed, then after 1.5 s returns to base
        // velocity, and it restarts itself so the cycle repeats every 3.5 s while the object is
        // active.
        yield return new WaitForSeconds(2f);
        _rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-moveSpeed, moveSpeed), 0, 0) * Spawner.Instance.velocityPercent;
        yield return new WaitForSeconds(1.5f);
        _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        isChange = !isChange;
        StartCoroutine(EnemyMoveWayForPuppet(isChange));
    }
    IEnumerator EnemyMoveWayForReverse()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2f));
        // Picks a new sideways direction scaled by the current speed; since the vector is not
        // normalized, each change multiplies speed by about 1.41 to 3.16.
        enemyCommonVelocity = new Vector3(UnityEngine.Random.Range(1f, 3f) * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1), -1, 0) * enemyCommonVelocity.magnitude;
        _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
        enemyCommonVelocity = new Vector3(UnityEngine.Random.Range(1f, 3f) * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1), -1, 0) * enemyCommonVelocity.magnitude;
        _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        StartCoroutine(EnemyMoveWayForReverse());
    }
    IEnumerator EnemyMoveWayForCrossWise()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2f));
        // Mirrors the horizontal part and keeps the vertical, so the block zigzags, with the turn
        // pattern restarting each cycle.
        enemyCommonVelocity = new Vector3(-enemyCommonVelocity.x, enemyCommonVelocity.y, 0);
        _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
        enemyCommonVelocity = new Vector3(-enemyCommonVelocity.x, enemyCommonVelocity.y, 0);
        _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
        StartCoroutine(EnemyMoveWayForCrossWise());
    }
    #endregion
    /// <summary>
    /// 副循环爆点的所有相关逻辑
    /// </summary>
    /// <param name="enemyNumberList"></param>
    public void SpurtEnemy(List<int> enemyNumberList)
    {
        // Entry point for the burst that freezes this block and spawns a set of new enemies from
        // it.
        StartCoroutine(SpurtEnemyCorotinue(enemyNumberList));
    }
    IEnumerator SpurtEnemyCorotinue(List<int> numberList)
    {
        // Waits a frame and freezes. It stretches to 1.4× width over 0.2 s and spawns the children
        // when the stretch ends, then squashes to 0.7×, rises 2 units over 0.3 s and returns to
        // full width, and resumes base velocity after a full second.
        yield return null;
        _rigidbody.velocity = Vector3.zero;

        Vector3 curScale = transform.localScale;
        Sequence stretch = DOTween.Sequence();
        stretch.Append(transform.DOScaleX(curScale.x * 1.4f, 0.2f));
        stretch.AppendCallback(() =>
        {
            DivideEnemy(numberList);
        });
        yield return new WaitForSeconds(0.2f);

        Sequence squash = DOTween.Sequence();
        squash.Append(transform.DOScaleX(curScale.x * 0.7f, 0.2f));
        squash.Append(transform.DOLocalMoveY(transform.localPosition.y + 2, 0.3f).SetEase(Ease.OutQuad));
        squash.Append(transform.DOScaleX(curScale.x, 0.1f));

        yield return new WaitForSeconds(0.8f);
        _rigidbody.velocity = enemyCommonVelocity * Spawner.Instance.velocityPercent;
    }
    private void DivideEnemy(List<int> enemyNumList)
    {
        // Shuffles the numbers and spawns one enemy per entry with a random prefab and the config
        // info for that number; duplicates are kept because the shuffle works on indices.
        List<int> numberArray = RandomList(enemyNumList);
        for (int i = 0; i < numberArray.Count; i++)
        {
            var go = Launch.Instance._enemyListConfig.modeList[UnityEngine.Random.Range(0, Launch.Instance._enemyListConfig.modeList.Count)];
            _Spawner(transform.position, go, Launch.Instance._enemyConfig.GetInfo(numberArray[i]), new EnemyIndex(0, i));
        }
        Spawner.Instance.EnemyTotalNum += numberArray.Count;
    }
    /// <summary>
    /// 爆点后的多个爆炸块的生产位置逻辑
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="_go"></param>
    /// <param name="info"></param>
    /// <param name="index"></param>
    void _Spawner(Vector3 pos, GameObject _go, EnemyInfo info, EnemyIndex index)
    {
        // Directions step 22.5° from 225°: 225, 247.5, 270, 292.5 and 315, where 225° is (−0.71,
        // −0.71) down-left; after 315 the sum 337.5 resets to 225. The angle persists across calls
        // on this block.
        SceneManager.Instance.AddEnemyNum(1);
        Vector3 direction = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180), 0);
        GameObject go = Instantiate(_go, pos, Quaternion.identity);
        go.transform.SetParent(Spawner.Instance.virusRootPos);
        // Wave 0 and hpNum 0, so each child rolls its HP from its own tier.
        go.GetComponent<Enemy>().PropertyInitData(info, 0, index, direction, 0);

        angle += 22.5f;
        if (angle >= 330)
        {
            angle = 225;
        }
    }
    /// <summary>
    /// 乱序列表产生
    /// </summary>
    /// <param name="enemyList"></param>
    /// <returns></returns>
    List<int> RandomList(List<int> enemyList)
    {
        // Needs a non-empty list: with a count of zero, RandomID still adds index 0 and the lookup
        // fails. The result follows the order the set enumerates its indices.
        List<int> result = new List<int>();
        hash = new HashSet<int>();
        hash = RandomID(enemyList.Count);
        foreach (var item in hash)
        {
            result.Add(enemyList[item]);
        }
        return result;
    }
    /// <summary>
    /// 产生乱序列表
    /// </summary>
    /// <param name="idCount"></param>
    /// <returns></returns>
    HashSet<int> RandomID(int idCount)
    {
        // Draws at random until every index from 0 to idCount − 1 is in the set, one recursion
        // level per draw; four items take about 8.3 draws on average.
        int index = UnityEngine.Random.Range(0, idCount);
        hash.Add(index);
        if (hash.Count < idCount)
        {
            return RandomID(idCount);
        }
        return hash;
    }
    /// <summary>
    /// Shared between RandomList, which resets it, and RandomID, which fills it.
    /// </summary>
    HashSet<int> hash;
    [Header("攻击类型")]
    public EnemyAttackType enemyAttackType;
    /// <summary>
    /// 发射单一弹道的发射数量
    /// </summary>
    [Header("单个弹道单次发射子弹数")]
    public int bulletNum;
    /// <summary>
    /// 开始攻击
    /// </summary>
    private void Attack()
    {
        // If the player is outside the cone, fireCd is not advanced, so the check repeats every
        // frame until the player comes into view.
        if (fireCd > Time.time) return;
        Vector3 targetPos = Player.Instance.transform.position;
        // Linear shots start 1.8 below the centre, shifted by 0.01 × moveSpeed on x; triangle
        // shots start at the centre.
        Vector3 firePos = transform.position + new Vector3(0.01f * moveSpeed, -1.8f, 0);
        float angle = Vector3.Angle(-transform.up, targetPos - transform.position);
        
        // Compares against half of attackViewAngle, so 60 allows targets within 30° of the block's
        // local down direction.
        if (angle > attackViewAngle * 0.5f) return;

        switch (enemyAttackType)
        {
            case EnemyAttackType.Linear:
                StartCoroutine(Linearattack(targetPos, firePos, bulletNum));
                break;
            case EnemyAttackType.Triangle:
                StartCoroutine(TriangleAttack(targetPos, bulletNum));
                break;
            default:
                break;
        }
        // Unknown attack types still restart the cooldown.
        fireCd = Time.time + fireInterval;
    }
    /// <summary>
    /// 直线攻击
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="firePos"></param>
    /// <returns></returns>
    IEnumerator Linearattack(Vector3 targetPos, Vector3 firePos, int num)
    {
        // Fires num shots 0.3 s apart, all aimed at the position saved when the attack began, so
        // num 3 ends at 0.9 s and num 0 fires nothing; the aim is kept in the XY plane.
        for (var i = 0; i < num; i++)
        {
            yield return new WaitForSeconds(0.3f);
            GameObject newBullet = Instantiate(SceneControl.Instance.enemyBullt);
            newBullet.transform.position = firePos;
            Rigidbody rigid = newBullet.GetComponent<Rigidbody>();
            var _pos = newBullet.transform.position;
            rigid.velocity = new Vector3(targetPos.x - _pos.x, targetPos.y - _pos.y, 0f).normalized * bulletSpeed;
        }
    }
    /// <summary>
    /// 三角形攻击
    /// </summary>
    /// <returns></returns>
    IEnumerator TriangleAttack(Vector3 targetPos, int num)
    {
        // Each round fires a centre shot and two more turned ±20° about Z, starting from the
        // block's current position but aiming at the saved target.
        for (var i = 0; i < num; i++)
        {
            yield return new WaitForSeconds(0.3f);

            GameObject newBullet = Instantiate(SceneControl.Instance.enemyBullt);
            newBullet.transform.position = transform.position;
            Rigidbody rigid = newBullet.GetComponent<Rigidbody>();
            var nowPos = newBullet.transform.position;
            var dir = new Vector3(targetPos.x - nowPos.x, targetPos.y - nowPos.y, 0f).normalized;
            rigid.velocity = dir * bulletSpeed;

            GameObject newBullet2 = Instantiate(SceneControl.Instance.enemyBullt);
            newBullet2.transform.position = transform.position;
            Rigidbody rigid2 = newBullet2.GetComponent<Rigidbody>();
            rigid2.velocity = Quaternion.AngleAxis(20f, Vector3.forward) * dir * bulletSpeed;

            GameObject newBullet3 = Instantiate(SceneControl.Instance.enemyBullt);
            newBullet3.transform.position = transform.position;
            Rigidbody rigid3 = newBullet3.GetComponent<Rigidbody>();
            rigid3.velocity = Quaternion.AngleAxis(-20f, Vector3.forward) * dir * bulletSpeed;
        }
    }
    /// <summary>
    /// Full cone width in degrees; Attack allows half of it on each side.
    /// </summary>
    float attackViewAngle = 60;
    /// <summary>
    /// The absolute Time.time when the next shot may fire.
    /// </summary>
    float fireCd;
    Vector3 beforeV;
}
