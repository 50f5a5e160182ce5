/*
 * Bootstraps the game when the scene starts. Awake publishes this component as a static singleton,
 * and the Start coroutine then runs LoadingData. LoadingData records whether this is the first
 * launch in PlayerPrefs, normalises the inspector test flags, and loads each manager and config,
 * mostly one per frame. Only after that does Start enable the UI and camera roots and send the
 * initial statistics, so those objects never see unloaded managers. The inspector test fields
 * reach the managers only through the LoadingData calls.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Launch : MonoBehaviour
{
    #region Objects

    /// <summary>
    /// PlayerPrefs key that reads as 0 until the first LoadingData run writes 1 to it.
    /// </summary>
    private static readonly string Key_MergePlane_FirstEnterGame = "Key_MergePlane_FirstEnterGame";

    [Header("总测试开关")]
    public bool isOpenTest = false;

    [Header("是否开启测试路段")]
    public bool isOpenLevelTest = false;

    [Header("测试路段index")]
    public int index;

    [Header("是否开始测试飞机模式")]
    public bool isOpenTestPlane = false;

    [Header("测试飞机等级")]
    public int planeIndex;

    /// <summary>
    /// Set only through SetDebugState and copied to Debugger.isDebug once, at the end of Start.
    /// </summary>
    private bool isDebug = false;

    public GameObject sceneStart;
    public GameObject uiMgr;
    public GameObject cameras;

    /// <summary>
    /// Assigned in Awake with no duplicate check, so a second Launch in the scene replaces the
    /// reference.
    /// </summary>
    public static Launch Instance;

    public StageConfig _stageConfig;
    public EnemyConfig _enemyConfig;
    public EnemyListConfig _enemyListConfig;
    public EnemyPropertyListConfig _enemyPropertyListConfig;
    public PlaneMergeConfig _planeMergeConfig;
    public PlaneModeListConfig _planeModeListConfig;
    public PlaneIconListConfig _planeIconListConfig;
    public EnemyBossConfig _enemyBossConfig;
    public BossObstacleConfig _bossObstacleConfig;
    public BossObstacleListConfig _bossObstacleListConfig;

    [Header("子弹预设")]
    public BulletListConfig _bulletListConfig;
    public WeaponConfig _weaponConfig;
    public TaskConfig _taskConfig;
    public MessageTipsConfig _messageTipsConfig;

    /// <summary>
    /// Static so other scripts can read it after LoadingData. It is true only on the run where the
    /// PlayerPrefs key still read 0.
    /// </summary>
    public static bool isFirstEnterGame;

    #endregion

    #region Unity回调

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// With the master switch off, both test flags are cleared, so the managers ignore the test
    /// plane and level even if they are ticked in the inspector. With it on, the guide is marked
    /// finished. This must run before the manager LoadingData calls that read these flags.
    /// </summary>
    private void PretreatmentData()
    {
        if (!isOpenTest)
        {
            isOpenTestPlane = false;
            isOpenLevelTest = false;
        }
        else
        {
            GuideMgr.Instance.SetGuideState(GuideStep.Finish);
        }
    }

    private IEnumerator Start()
    {
        yield return StartCoroutine(LoadingData());
        uiMgr.SetActive(true);
        cameras.SetActive(true);
        TalkingDataStatistics.Instance.InitSDK(SceneManager.Instance.CurLevel);
        StatisticsData.Instance.SendData(StatisticsID.CurMaxPlaneLevel, PlaneMergeMgr.Instance.GetCurPlaneLevel);
        StatisticsData.Instance.SendData(StatisticsID.CurMaxLevel, SceneManager.Instance.CurLevel);

        Debugger.isDebug = isDebug;
    }

    /// <summary>
    /// Example: on a fresh install GetInt returns the default 0, so isFirstEnterGame becomes true
    /// and the key is set to 1. On the next launch GetInt returns 1, so it becomes false.
    /// </summary>
    private IEnumerator LoadingData()
    {
        // 首次进入游戏

        if (PlayerPrefs.GetInt(Key_MergePlane_FirstEnterGame,0)==0)
        {
            isFirstEnterGame = true;
            PlayerPrefs.SetInt(Key_MergePlane_FirstEnterGame,1);

        }
        else
        {
            isFirstEnterGame = false;
        }

        PretreatmentData();
        // Passes the fixed amount 100000000 together with the master test flag.
        CurrencyMgr.Instance.LoadingData(100000000L, isOpenTest);
        SoundManager.Instance.InitData();
        // Each yield return null pushes the next load to the following frame, spreading the work
        // across frames.
        yield return null;
        PlaneMergeMgr.Instance.LoadingData(planeIndex, isOpenTestPlane);
        yield return null;
        MergeMgr.Instance.LoadingData(isOpenTestPlane);
        yield return null;
        // index takes effect only when isOpenLevelTest survived PretreatmentData.
        SceneManager.Instance.LoadingData(index, isOpenLevelTest);
        yield return null;
        _enemyListConfig.Deserialize();
        yield return null;
        _enemyPropertyListConfig.Deserialize();
        yield return null;
        TimerMgr.Instance.LoadTimersData();
        yield return null;
        SignInMgr.Instance.InitData();
        yield return null;
        TaskMgr.Instance.LoadTaskData();
        yield return null;
        GuideMgr.Instance.LoadingData();
        yield return null;
        _bulletListConfig.Deserialize();
        yield return null;
        _bossObstacleListConfig.Deserialize();
    }

    private void Update()
    {
    }

    #endregion

    #region Method

    public void ShowSceneStartObject()
    {
        sceneStart.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the string "0" enables debug; any other value disables it. A change made after Start
    /// has finished is not copied to Debugger by this class.
    /// </summary>
    public void SetDebugState(string state)
    {
        if (state == "0")
        {
            isDebug = true;
        }
        else
        {
            isDebug = false;
        }
    }

    #endregion
}
