/*
 * Runs a level boss as a block with a hit-point counter and a scripted attack loop. Start reads
 * the shared configs from Launch.Instance, sets HP from the level, shows it, and starts
 * Attack_Coroutine. That coroutine plays an intro during which hits are ignored, then cycles
 * through the stage's attack clips: each clip waits, plays the attack animation, and fires bullets
 * or enemies in a line, a fan, or from random spawn points. Player bullets lower HP by the
 * player's fire power; the first time HP reaches zero the boss plays a break effect, passes the
 * level and destroys itself. A screen-clear event from Player also destroys it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EnemyBoss : MonoBehaviour
{
    EnemyConfig _configEnemy;
    EnemyBossConfig _configEnemyBoss;
    BossObstacleConfig _bossObstacleConfig;
    BossObstacleListConfig _bossObstacleListConfig;
    EnemyListConfig _enemyListConfig;
    public GameObject prefab;
    public float delay;//Boss生成Unit的频率
    public Transform[] spawnPos;
    public Transform spawnPos2;
    [Header("Boss动画")]
    public Animation anim;
    public bool spawning = true;
    [Header("生成位置")]
    public Transform[] poss;
    [Header("特效")]
    public GameObject effect;
    [Header("攻击特效")]
    public GameObject[] attackEffect;
    [Header("攻击特效位置")]
    public Transform ackEffectPos;
    /// <summary>
    /// Overwritten in Start by CalculateHp; at level 3 this becomes 30000.
    /// </summary>
    public long curHP = 10;
    [Header("被击中特效")] public GameObject hitEffect;
    private Vector3 effectPos;
    /// <summary>
    /// True only while the Show intro plays; OnTriggerEnter ignores every hit while it is set.
    /// </summary>
    private bool isInvincible;
    /// <summary>
    /// Set once HP runs out so the death sequence and further damage happen only once.
    /// </summary>
    private bool isBroken;
    [Header("方块上的数字")] public Text textNumber;
    /// <summary>
    /// 两次攻击之间的间隔
    /// </summary>
    private float attackInterval = 0.5f;
    private float attackCd;
    /// <summary>
    /// Used by SectorAttack for every shot it fires, instead of the clip's minionSpeed.
    /// </summary>
    [Header("攻击速度")] private float bulletSpeed = 5f;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        _configEnemy = Launch.Instance._enemyConfig;
        _configEnemyBoss = Launch.Instance._enemyBossConfig;
        _bossObstacleConfig = Launch.Instance._bossObstacleConfig;
        _bossObstacleListConfig = Launch.Instance._bossObstacleListConfig;
        _enemyListConfig = Launch.Instance._enemyListConfig;
        // HP must be set before UpdateMeshText so the number shown reflects the level.
        CalculateHp();
        StartCoroutine(Attack_Coroutine());
        UpdateMeshText();
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler while enabled;
        // Player.Instance must already exist when this component is enabled.
        Player.Instance.ClearScreenEvent += DestorySelf;
    }

    void OnDisable()
    {
        Player.Instance.ClearScreenEvent -= DestorySelf;
    }

    void Update()
    {
    }

    private void CalculateHp()
    {
        long level = SceneManager.Instance.CurLevel;
        // level is a long, so the product is computed in 64 bits.
        this.curHP = 10000 * level;
    }

    private IEnumerator Spawn()
    {
        while (spawning)
        {
            yield return new WaitForSeconds(delay);
            SpawnEnemy();
        }
    }

    void SpawnEnemy()
    {
        var go = Instantiate(prefab);
        go.transform.position = spawnPos[0].position;
        Vector3 v = new Vector3(Random.Range(0.1f, 0.3f) * (Random.Range(0, 2) == 1 ? 1 : -1), -1f, 0f);
        v.z = 0;
        go.GetComponent<Enemy>().InitData(_configEnemy.GetInfo(7), 0, new Enemy.EnemyIndex(0, 0));
    }

    void OnTriggerEnter(Collider other)
    {
        if (isInvincible) return;
        // Only objects on the bullet layer count; returning the bullet to its pool means it is
        // gone before a second hit can register.
        if (other.gameObject.layer == Layer.bullet)
        {
            effectPos = other.transform.position;
            SoundSys.Instance.PlaySoundHit();
            other.GetComponent<PoolObject>().Return();
            UpdateEnemyState();
        }
    }

    void UpdateEnemyState()
    {
        StartBingHitBehavior(hitEffect);
        UpdateHp(Player.Instance.GetFirePower);
    }

    public void StartBingHitBehavior(GameObject _effect)
    {
        Instantiate(_effect, effectPos, Quaternion.identity);
    }

    void UpdateHp(long leftHp)
    {
        // Zero or negative damage is logged and ignored, leaving HP unchanged.
        if (leftHp <= 0)
        {
            Debugger.LogError("伤害不能为负数，请检查!");
            return;
        }
        // After the boss is broken, later hits still spawn the hit effect but change nothing.
        if (isBroken) return;
        CutHp(leftHp);
        UpdateMeshText();
        if (curHP <= 0)
        {
            BrokenBehavior();
        }
    }

    void BrokenBehavior()
    {
        if (isBroken) return;
        isBroken = true;
        StartCoroutine(Delay());
    }

    IEnumerator Delay()
    {
        var list = Spawner.Instance.brokenEffect;
        // A random break effect from Spawner is placed 3 units toward -z from the boss and scaled
        // to four times its size.
        var go = GameObjectPool.Instance.FetchParticleSystem(list[Random.Range(0, list.Length)],
        transform.position + Vector3.back * 3, Quaternion.identity);
        go.transform.localScale = 4f * transform.localScale;
        // Yields once before passing the level, so the effect is spawned before the boss object is
        // destroyed.
        yield return new WaitForSeconds(0f);
        SceneControl.Instance.PassLevel();
        Destroy(gameObject);
    }

    public void UpdateMeshText()
    {
        textNumber.text = Common.ConvertIntToString(curHP);
    }

    void CutHp(long iCutHP)
    {
        curHP -= iCutHP;
    }

    IEnumerator Show_Boss()
    {
        isInvincible = true;
        // The clip length is read first so the wait below matches the Show animation; idle is
        // queued to follow it.
        var seconds = anim["Show"].length;
        anim.CrossFade("Show");
        anim.CrossFadeQueued("idle");
        yield return new WaitForSeconds(seconds);
        isInvincible = false;
    }

    IEnumerator Attack_Coroutine()
    {
        // Attacks start only after the intro coroutine ends and invincibility is off.
        yield return StartCoroutine(Show_Boss());
        // The boss id comes from the stage config for Spawner's current level, while HP uses
        // SceneManager's level.
        var bossId = Launch.Instance._stageConfig.GetInfo(Spawner.Instance.curLevel).bossId;
        Debug.LogError("bossId " + bossId);
        var listAttackClip = _configEnemyBoss.GetInfo(bossId);
        var iAttackClipIdx = 0;
        // Clearing spawning ends the loop after the current clip finishes.
        while (spawning)
        {
            var attackClip = listAttackClip[iAttackClipIdx];
            yield return StartCoroutine(PlayHoldingEffect(attackClip.holdingSeconds));
            yield return StartCoroutine(DoAttack(attackClip.attackType, attackClip.enemyNum, attackClip.enemyId, attackClip.attackAngle, attackClip));
            // The index wraps, so clips repeat in order; with 3 clips it runs 0, 1, 2, 0, and so
            // on.
            iAttackClipIdx = ++iAttackClipIdx % listAttackClip.Count;
        }
    }

    IEnumerator PlayHoldingEffect(float _holdSeconds)
    {
        yield return new WaitForSeconds(_holdSeconds);
        anim.CrossFade("idle");
    }

    IEnumerator DoAttack(AttackClip.AttackType _attackType, int _num, int enemyId, float _angle, AttackClip _attackClip)
    {
        // If the attack animation is already running, its weight is blended to 1 over 0.2 seconds
        // instead of restarting it.
        if (anim.IsPlaying("attack"))
        {
            anim.Blend("attack", 1f, 0.2f);
        }
        else
        {
            anim.CrossFade("attack");
        }

        // Spawns the first two attack effects, parented to ackEffectPos so they follow it; the
        // array needs at least two entries.
        for (var i = 0; i < 2; i++)
        {
            var go = Instantiate(attackEffect[i], ackEffectPos.position, Quaternion.identity);
            go.transform.SetParent(ackEffectPos);
        }
        anim.CrossFadeQueued("idle");
        // Picks the attack pattern from the clip; the pattern coroutine runs to completion before
        // the next clip's hold begins.
        switch (_attackType)
        {
            case AttackClip.AttackType.Linear:
                yield return StartCoroutine(Linearattack(_attackClip));
                break;
            case AttackClip.AttackType.Triangle:
                yield return StartCoroutine(SectorAttack(_attackClip));
                break;
            case AttackClip.AttackType.Advance:
                yield return StartCoroutine(AdvanceAttack(_attackClip));
                break;
            default:
                Debug.LogError("传入攻击类型不正确，请检查！");
                break;
        }
    }

    IEnumerator Linearattack(AttackClip _attackClip)
    {
        // Each of the clip's enemyNum shots waits 0.7 seconds, and bullets wait another 0.1
        // seconds; bullets aim at where the player is at that moment.
        for (var i = 0; i < _attackClip.enemyNum; i++)
        {
            yield return new WaitForSeconds(0.7f);
            if (_attackClip.minionType == AttackClip.MinionType.Bullet)
            {
                yield return new WaitForSeconds(0.1f);
                var name = _bossObstacleConfig.GetInfo(_attackClip.enemyId).name;
                GameObject newBullet = Instantiate(_bossObstacleListConfig.GetMode(name));
                newBullet.transform.position = spawnPos[0].position;
                Rigidbody rigid = newBullet.GetComponent<Rigidbody>();

                //攻击方向为玩家方向
                rigid.velocity = (Player.Instance.transform.position - newBullet.transform.position).normalized * _attackClip.minionSpeed;
            }
            else
            {
                // The random model is stored in the prefab field, so it replaces whatever
                // SpawnEnemy would use.
                prefab = _enemyListConfig.modeList[Random.Range(0, _enemyListConfig.modeList.Count)];
                GameObject newBullet = Instantiate(prefab);
                newBullet.transform.position = spawnPos[0].position;
                Rigidbody rigid = newBullet.GetComponent<Rigidbody>();
                newBullet.GetComponent<Enemy>().InitData(_configEnemy.GetInfo(_attackClip.enemyId), 0, new Enemy.EnemyIndex(0, 0));
                // Vector3.up multiplied by a negative speed sends the enemy straight down; the
                // same velocity is kept on the Enemy as its common velocity.
                rigid.velocity = Vector3.up * -_attackClip.minionSpeed;
                newBullet.GetComponent<Enemy>().enemyCommonVelocity = rigid.velocity;
            }
        }
    }

    //扇形攻击
    IEnumerator SectorAttack(AttackClip _attackClip)
    {
        // Fans number shots evenly from +angle to -angle around straight down; with angle 30 and
        // number 3 the step is 60 / 2 = 30, giving shots at 30, 0 and -30 degrees.
        var angle = _attackClip.attackAngle;
        var number = _attackClip.enemyNum;
        // Waits one frame; after that, the enemy branch spawns its whole fan within a single
        // frame, while bullets are spaced 0.3 seconds apart.
        yield return null;
        for (var i = 0; i < number; i++)
        {
            if (_attackClip.minionType == AttackClip.MinionType.Bullet)
            {
                yield return new WaitForSeconds(0.3f);
                var name = _bossObstacleConfig.GetInfo(_attackClip.enemyId).name;
                GameObject newBullet = Instantiate(_bossObstacleListConfig.GetMode(name));
                newBullet.transform.position = spawnPos[0].position;

                newBullet.transform.localScale = Vector3.one * 1f;
                Rigidbody rigid = newBullet.GetComponent<Rigidbody>();
                Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.down;
                direction.z = 0;
                // With a single shot the step is 0, so that shot leaves at the full +angle offset
                // rather than straight down.
                var stepAngle = number > 1 ? angle * 2 / (number - 1) : 0;
                rigid.velocity = (Quaternion.AngleAxis(stepAngle * i, Vector3.back) * direction) * bulletSpeed;
            }
            else
            {
                prefab = _enemyListConfig.modeList[Random.Range(0, _enemyListConfig.modeList.Count)];
                GameObject go = Instantiate(prefab);
                go.transform.position = spawnPos2.position;
                Rigidbody rigid = go.GetComponent<Rigidbody>();
                Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.down;
                direction.z = 0;
                go.GetComponent<Enemy>().InitData(_configEnemy.GetInfo(_attackClip.enemyId), 0, new Enemy.EnemyIndex(0, 0));
                var stepAngle = number > 1 ? angle * 2 / (number - 1) : 0;
                rigid.velocity = (Quaternion.AngleAxis(stepAngle * i, Vector3.back) * direction) * bulletSpeed;
            }
        }
    }

    IEnumerator AdvanceAttack(AttackClip _attackClip)
    {
        // Chooses posNum distinct indices into poss; the chosen points are then collected in index
        // order, not in the order they were drawn.
        var randomDatas = HashSetRandom(_attackClip.posNum, poss.Length);
        var randPoss = new List<Transform>();
        for (var i = 0; i < poss.Length; i++)
        {
            if (randomDatas.Contains(i))
            {
                randPoss.Add(poss[i]);
            }
        }
        // Warning effects appear at every chosen point, followed by a 1.2 second wait before
        // anything is fired.
        yield return StartCoroutine(AdvanceAttactEffect(randPoss));
        if (_attackClip.minionType == AttackClip.MinionType.Bullet)
        {
            for (var i = 0; i < randPoss.Count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                var name = _bossObstacleConfig.GetInfo(_attackClip.enemyId).name;
                GameObject newBullet = Instantiate(_bossObstacleListConfig.GetMode(name));
                newBullet.transform.position = randPoss[i].position;
                Rigidbody rigid = newBullet.GetComponent<Rigidbody>();
                rigid.velocity = (Player.Instance.transform.position - newBullet.transform.position).normalized * _attackClip.minionSpeed;
            }
        }
        else
        {
            // Each enemy spawns 0.1 seconds after the previous one and is aimed at the player's
            // position at its own spawn time.
            for (var i = 0; i < randPoss.Count; i++)
            {
                prefab = _enemyListConfig.modeList[Random.Range(0, _enemyListConfig.modeList.Count)];
                yield return new WaitForSeconds(0.1f);
                GameObject go = Instantiate(prefab);
                go.transform.position = randPoss[i].position;
                go.GetComponent<Enemy>().InitData(_configEnemy.GetInfo(_attackClip.enemyId), 0, new Enemy.EnemyIndex(0, 0));
                Rigidbody rigid = go.GetComponent<Rigidbody>();
                go.GetComponent<Enemy>().enemyCommonVelocity = rigid.velocity;
                rigid.velocity = (Player.Instance.transform.position - go.transform.position).normalized * _attackClip.minionSpeed;
            }
        }
    }

    IEnumerator AdvanceAttactEffect(List<Transform> _poss)
    {
        for (var i = 0; i < _poss.Count; i++)
        {
            var go = Instantiate(effect);
            go.transform.position = _poss[i].position;
        }
        yield return new WaitForSeconds(1.2f);
    }

    /// <summary>
    /// 获取一定数量的不重复随机数
    /// </summary>
    /// <param name="randomNum">要求返回多少个随机数</param>
    /// <param name="totalNum">0到totalNum-1之间的随机数</param>
    /// <returns></returns>
    private HashSet<int> HashSetRandom(int randomNum, int totalNum)
    {
        // Returns an empty set when more numbers are requested than exist, all indices when the
        // counts match, and otherwise draws until the set is full, discarding repeats; for
        // example, 2 of 5 might yield {1, 4}.
        HashSet<int> hashSet = new HashSet<int>();
        if (totalNum < randomNum)
        {
            return hashSet;
        }
        if (randomNum == totalNum)
        {
            //调用通过循环得到
            for (int index = 0; index < totalNum; index++)
            {
                hashSet.Add(index);
            }
            return hashSet;
        }

        while (hashSet.Count < randomNum)
        {
            int random = Random.Range(0, totalNum);
            if (!hashSet.Contains(random))
            {
                hashSet.Add(random);
            }
        }
        return hashSet;
    }

    /// <summary>
    /// Handler for Player's ClearScreenEvent, which removes the boss without running the break
    /// sequence or passing the level.
    /// </summary>
    void DestorySelf()
    {
        Destroy(gameObject);
    }
}
