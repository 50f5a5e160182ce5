/*
 * Runs a stage's enemy waves. InitData picks the stage; a normal stage loads its wave lists,
 * counts its enemies and fires wave 0, while a boss stage spawns a boss prefab after an intro
 * effect. Each wave's enemy infos are queued, and the Fire coroutine dequeues them one at a time
 * after short random delays, spawning each at a shifting horizontal offset. Outside code calls
 * UpdateFireNextWaveEnemy to start the next wave, GenerateLuckBox when an enemy dies and
 * CheckIsDone to detect the end of the stage. curWave is shared by all of these and is incremented
 * only when a wave finishes spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Spawner : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach the spawner through it only after that has
    /// run.
    /// </summary>
    public static Spawner Instance;
    private StageConfig _configStage;
    private EnemyConfig _configEnemy;
    private EnemyListConfig _enemyListConfig;
    [Header("病毒根节点")]
    public Transform virusRootPos;
    [Header("病毒生成位置")]
    public Transform virusSpawnerPos;
    [Header("病毒材质")]
    public VirusMaterial[] _virusMaterials;
    [Header("击中特效")]
    public GameObject hitEffect;
    [Header("威力炮弹击中")]
    public GameObject powerHitEffect;
    [Header("激光击中特效")]
    public GameObject laserShellHitEffect;
    [Header("分裂子弹击中特效")]
    public GameObject splitShellHitEffect;
    [Header("螺旋丸击中特效")]
    public GameObject rotateShellHitEffect;
    [Header("双子星击中特效")]
    public GameObject doubleFireHitEffect;
    [Header("炸开特效")]
    public GameObject[] brokenEffect;
    public float velocityPercent = 0.05f;
    //射击的系列 间隔
    [Header("每一波间隔时间")]
    public float fireUpTimer = 10f;
    private float _fireUpTimer = 0;
    /// <summary>
    /// Horizontal offset that _Spawner advances by 2 per enemy. Starting at -4.5, the first spawns
    /// land at -2.5, -0.5, 1.5, 3.5 and 5.5; 7.5 then wraps to -6, and after that the offsets cycle
    /// -6, -4, ..., 6.
    /// </summary>
    private float offsetX = -4.5f;
    //当前波数
    private int curWave = 0;
    //当前关卡的总波数
    private int curLevelTotalWave = 0;
    //每一波的问号箱
    private List<int> luckBoxNums;
    //当前波的总问号箱
    private int curWaveLuckBoxNum = 0;
    //当前产生的问号箱
    private int curEmergeLuckBoxNum = 0;
    //当前波清除的敌人数
    public int curWave_ClearNum = 0;
    //一波对应敌人队列
    public Queue<EnemyInfo> curEnemyWaveQueue;
    //一波敌人的总数量
    private int enemyTotalNum = 0;
    /// <summary>
    /// Positions in the current wave's queue whose enemies drop a luck box when they die.
    /// InitEnemyWaveQueue draws them anew for each wave.
    /// </summary>
    private HashSet<int> curLucyBoxEnemyIndex;
    /// <summary>
    /// The wave whose queue curLucyBoxEnemyIndex was picked from.
    /// </summary>
    private int curLucyBoxWave;
    //每一波敌人
    public List<ListStruct> enemyGroups;
    /// <summary>
    /// While true, UpdateFireNextWaveEnemy does not start the next wave.
    /// </summary>
    private bool isWarning_BossWave = false;
    //当前等级
    private int _curLevel = 0;
    [Header("Boss预设")]
    public GameObject[] bossPrefab;
    private GameObject BossObjec;
    [Header("Boss生成点")]
    public Transform bossPos;
    private StageType curStageType;
    [Header("问号箱预设")]
    public GameObject luckBox;

    private void Awake()
    {
        Instance = this;
        // The configs are read from Launch.Instance, so Launch must have loaded them before this
        // component awakes.
        _configStage = Launch.Instance._stageConfig;
        _configEnemy = Launch.Instance._enemyConfig;
        _enemyListConfig = Launch.Instance._enemyListConfig;
    }
    private void OnEnable()
    {
        // Reset on every enable, so any change made while the component ran is discarded.
        velocityPercent = 0.05f;
    }
    private void Start()
    {
    }
    private void Update()
    {
    }
    //设置boss波的提示状态
    public void SetWarningBossWaveState(bool flag)
    {
        isWarning_BossWave = flag;
    }
    public int CurWave
    {
        get { return curWave; }
    }
    //开始生成
    void StartFireUp(IEnumerator coroutine = null)
    {
        // The optional coroutine, such as a boss-wave intro, runs to completion before any enemy
        // of the wave is spawned.
        StartCoroutine(FireUp(coroutine));
    }
    IEnumerator FireUp(IEnumerator coroutine)
    {
        if (coroutine != null)
        {
            yield return StartCoroutine(coroutine);
        }
        StartCoroutine(Fire());
    }
    //初始化当前波的敌人队列
    private void InitEnemyWaveQueue()
    {
        // Reads curWave, which Fire has not yet advanced. The queue is therefore filled in the
        // same order that Fire assigns indices i to the same list.
        List<int> enemys = enemyGroups[curWave].list;
        for (int i = 0; i < enemys.Count; i++)
        {
            curEnemyWaveQueue.Enqueue(_configEnemy.GetInfo(enemys[i]));
        }

        // Luck boxes are picked among queue positions. If the stage asks for more boxes than the
        // wave has enemies, HashSetRandom returns an empty set and this wave drops none.
        curLucyBoxEnemyIndex = HashSetRandom(curEnemyWaveQueue.Count, curWaveLuckBoxNum);
        curLucyBoxWave = curWave;
    }
    //记录这一关怪兽的总数量
    public int EnemyTotalNum
    {
        get { return enemyTotalNum; }
        set { enemyTotalNum = value; }
    }
    //获取敌人的总数量
    private void GetAllEnemysNum()
    {
        int num=0;
        for (var i = 0; i < enemyGroups.Count; i++)
        {
            List<int> enemys = enemyGroups[i].list;
            for (int j = 0; j < enemys.Count; j++)
            {
                int divisionNum = _configEnemy.GetInfo(enemys[j]).divisionNum;
                // Each enemy counts as 2^divisionNum. For example, divisionNum 0 adds 1 and
                // divisionNum 3 adds 8.
                num += ((int) Mathf.Pow(2, divisionNum));
            }
        }
        enemyTotalNum = num;
    }
    /// <summary>
    /// Returns count distinct indices in [0, total). If count exceeds total it returns an empty
    /// set, and if they are equal it takes every index.
    /// </summary>
    private HashSet<int> HashSetRandom(int total, int count)
    {
        HashSet<int> hashSet = new HashSet<int>();
        if (total < count)
        {
            return hashSet;
        }

        if (count == total)
        {
            for (int i = 0; i < total; i++)
            {
                hashSet.Add(i);
            }
            return hashSet;
        }

        // Retries until enough distinct values have been drawn, so it ends only because count is
        // below total here.
        while (hashSet.Count < count)
        {
            int randomIndex = UnityEngine.Random.Range(0, total);
            if (!(hashSet.Contains(randomIndex)))
            {
                hashSet.Add(randomIndex);
            }
        }

        return hashSet;
    }
    //生成当前这波怪兽
    IEnumerator Fire()
    {
        List<int> enemys = enemyGroups[curWave].list;
        for (int i = 0; i < enemys.Count; i++)
        {
            float timer = UnityEngine.Random.Range(0.3f, 0.8f);
            // A boss wave uses a narrower delay range, 0.4 to 0.6 seconds instead of 0.3 to 0.8.
            if (ChickOutBossWave())
            {
                timer = UnityEngine.Random.Range(0.4f, 0.6f);
            }
            yield return new WaitForSeconds(timer);
            // The model prefab is picked at random from modeList, independently of the dequeued
            // EnemyInfo. The index pairs the wave with the enemy's queue position, which
            // GenerateLuckBox checks later.
            _Spawner(virusSpawnerPos.position, _enemyListConfig.modeList[UnityEngine.Random.Range(0, _enemyListConfig.modeList.Count)]
                , curEnemyWaveQueue.Dequeue(),new Enemy.EnemyIndex(curWave,i));
        }

        // Runs in the same frame as the final Dequeue, with no yield in between.
        // UpdateFireNextWaveEnemy therefore never sees an empty queue while curWave still holds
        // the old wave.
        curWave++;
    }
    //返回当前关卡的进度
    public float ReturnPercent()
    {
        // curWave counts the waves fully fired. For example, with 2 of 5 waves fired this gives 0.4.
        return (float)curWave / curLevelTotalWave;
    }
    void _Spawner(Vector3 pos, GameObject _go, EnemyInfo info,Enemy.EnemyIndex index)
    {
        // The enemy is added to the scene count before it is instantiated, so the count already
        // includes it when the wave checks run.
        SceneManager.Instance.AddEnemyNum(1);
        offsetX += 2f;
        if (offsetX > 6)
        {
            offsetX = -6f;
        }

        GameObject _virus = Instantiate(_go, pos + new Vector3(offsetX, 0, 0), Quaternion.identity);
        _virus.transform.SetParent(virusRootPos);
        var virus = _virus.GetComponent<Enemy>();
        virus.InitData(info, curWave,index, offsetX);
    }
    public int curLevel
    {
        get { return _curLevel; }
    }
    public StageType CurStageType
    {
        get { return curStageType; }
    }
    //初始化关卡数据
    public void InitData()
    {
        // Past the last configured stage, replays a random stage from all but the final 100 ids.
        // Levels divisible by 5 get a multiple-of-5 offset, and the others skip such offsets by
        // stepping up one.
        if (SceneManager.Instance.CurLevel > _configStage.GetStageCount())
        {
            //重复循环的关卡
            if (SceneManager.Instance.CurLevel % 5 == 0)
            {
                // With N stages, the base is N - 100. For example, with N = 300 this picks 200 +
                // 5k for k from 0 to 39. The other branch picks 200 + r for r below 200, bumping a
                // multiple of 5 up by one.
                _curLevel = _configStage.GetStageCount()-100 + (UnityEngine.Random.Range(0,(_configStage.GetStageCount()-100)/5)*5);
            }
            else
            {
                int ranIndex = UnityEngine.Random.Range(0, _configStage.GetStageCount()-100);
                if (ranIndex % 5 == 0)
                {
                    ranIndex++;
                }
                _curLevel = _configStage.GetStageCount() - 100 + ranIndex;
            }

        }
        else
        {
            _curLevel = SceneManager.Instance.CurLevel;
        }
        curStageType = _configStage.GetInfo(curLevel).stageType;

        if (curStageType == StageType.Normal)
        {
            GenerateEnemyGroupData(curLevel);
            GetAllEnemysNum();

            // The queue is reused across stages. It is cleared here so that entries from a stage
            // that was left mid-wave are not spawned.
            if (curEnemyWaveQueue != null)
            {
                curEnemyWaveQueue.Clear();
            }
            else
            {
                curEnemyWaveQueue = new Queue<EnemyInfo>();
            }
            //波数初始化
            curWave = 0;
            //问号箱信息初始化
            InitLuckWaveBoxInfo();
            Debug.LogError("curLevel "+curLevel);
            //怪兽序列队列
            InitEnemyWaveQueue();
            // Wave 0 starts with no intro coroutine.
            StartFireUp();
            _fireUpTimer = fireUpTimer;
        }
        else if (curStageType == StageType.BigBoss)
        {
            StartCoroutine(ShowBossEffect());
        }
        else if (curStageType == StageType.Reward)
        {

        }

    }
    private IEnumerator ShowBossEffect()
    {
        // Every ten levels share one boss prefab. For example, level 25 uses bossPrefab[2].
        int index = _curLevel / 10;
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(PlayWindow.Instance.ShowBossWaveEffect());
        // Any boss left from an earlier stage is destroyed before the new one is created.
        if (BossObjec != null)
        {
            Destroy(BossObjec);
        }
        BossObjec = Instantiate(bossPrefab[index]);
        BossObjec.transform.position = bossPos.position;
        BossObjec.transform.SetParent(bossPos);
        BossObjec.SetActive(true);
    }
    //生成敌人的波次组数据
    private void GenerateEnemyGroupData(int stageId)
    {
        enemyGroups = _configStage.GetInfo(stageId).enemyGroups;
        curLevelTotalWave = _configStage.GetInfo(stageId).wave;
        luckBoxNums = _configStage.GetInfo(stageId).luckBoxNums;
    }
    //检查当前关卡是否完成
    public bool CheckIsDone()
    {
        if (curStageType != StageType.Normal)
        {
            return false;
        }
        // The stage counts as done only once every wave has been fired and the scene holds no
        // enemies.
        if (curLevelTotalWave - curWave <= 0 && SceneManager.Instance.CurEnemyNum <= 0)
        {
            return true;
        }
        return false;
    }
    //初始化问号箱信息
    private void InitLuckWaveBoxInfo()
    {
        curWaveLuckBoxNum = luckBoxNums[curWave];
        curEmergeLuckBoxNum = 0;
        curWave_ClearNum = 0;
    }
    //生成问号箱
    public void GenerateLuckBox(Transform tf, Enemy.EnemyIndex index)
    {
        // Returns early when this wave has no boxes or its drop count has passed the planned
        // number.
        if (curEmergeLuckBoxNum > curWaveLuckBoxNum || curWaveLuckBoxNum<=0)
        {
            return;
        }

        // Enemies from an older wave never drop a box, because the index set is rebuilt for each
        // wave; curWave has already moved on once the wave has spawned.
        if (index.waveindex == curLucyBoxWave && curLucyBoxEnemyIndex.Contains(index.index))
        {
            GameObject box = Instantiate<GameObject>(luckBox);
            box.transform.position = tf.position;
            curEmergeLuckBoxNum++;
        }
    }
    //进入下一波怪兽的条件判断
    public void UpdateFireNextWaveEnemy()
    {
        if (curStageType != StageType.Normal)
        {
            return;
        }
        // Returns while a boss warning is showing, or while the current wave still has enemies
        // waiting to spawn.
        if (isWarning_BossWave || curEnemyWaveQueue.Count > 0)
        {
            return;
        }
        // Indexed by curWave - 1, the wave just fired, because Fire has already advanced curWave.
        // For example, after wave 0 spawns, curWave is 1 and enterNextWaveNums[0] is the
        // threshold.
        if (SceneManager.Instance.CurEnemyNum <= _configStage.GetInfo(curLevel).enterNextWaveNums[curWave-1])
        {
            EnterNextWave();
        }
    }
    //进入下一波 检查本波还有没有没发射完的 || 当前场上敌人数量 <= 当前拟定数量
    private void EnterNextWave()
    {
        // Does nothing once every configured wave has been fired.
        if (curWave >= enemyGroups.Count)
        {
            return;
        }
        // Reloads the box plan for the new curWave before the queue and the box indices are built
        // from it.
        InitLuckWaveBoxInfo();
        //生成下一波怪兽序列
        InitEnemyWaveQueue();
        // On a boss wave, PlayWindow's warning effect plays before spawning begins.
        if (ChickOutBossWave())
        {
            StartFireUp(PlayWindow.Instance.ShowBossWaveEffect());
        }else
        {
            StartFireUp();
        }
    }
    //检测当前波数是否是BoosWave
    private bool ChickOutBossWave()
    {
        // bossWave 0 means the stage has no boss wave, so the wave at index 0 can never be one.
        int bossWave = _configStage.GetInfo(curLevel).bossWave;
        if (bossWave == 0)
        {
            return false;
        }
        if (bossWave == curWave)
        {
            return true;
        }
        return false;
    }

}
