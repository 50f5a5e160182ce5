/*
 * Runs one play session. When the scene manager raises its start-game event, InitData resets the
 * revive count, environment, spawner, player and camera, and pre-fills the effect pools. Level
 * advance, revive, defeat, level pass and the return to the main window are then driven by calls
 * from outside. Instance is assigned in Awake, so static access works only after this object has
 * awoken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneControl : MonoBehaviour
{
    public static SceneControl Instance;
    private int reviveNumber = 0;
    [Header("子弹打击特效")]
    public GameObject hitEffect;
    [Header("炸开特效")]
    public GameObject brokenEffect;
    [Header("病毒子弹")]
    public GameObject enemyBullt;
    public EnvironmentSetting environmentSetting;
    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // InitData stays subscribed only while this object is active, because OnDisable removes
        // it.
        SceneManager.Instance.onStartGame += InitData;
    }
    void OnDisable()
    {
        SceneManager.Instance.onStartGame -= InitData;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void InitData()
    {
        // Setting this back to zero gives each new session one revive offer again.
        reviveNumber = 0;
        environmentSetting.InitEnvironment();
        Spawner.Instance.InitData();
        Player.Instance.InitData();
        CameraMgr.Instance.SetMergeCameraState(false);
        // Pre-creates 10 hit effects and 2 burst effects under the shared effect root.
        GameObjectPool.Instance.InitPrefabs(hitEffect, 10, GameObjectPoolSys.Instance.effectRoot);
        GameObjectPool.Instance.InitPrefabs(brokenEffect, 2, GameObjectPoolSys.Instance.effectRoot);
    }

    public void EnterNextLevel()
    {
        SceneManager.Instance.isPlaying = true;
        Spawner.Instance.InitData();
        Player.Instance.ClearScreen();
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void Revive()
    {
        Player.Instance.ReVive();
        SceneManager.Instance.isPlaying = true;
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
        SceneManager.Instance.isPlaying = false;
        // The first GameOver in a session sees 0, shows the revive dialog and raises the count to
        // 1. The next GameOver finds 1 and plays the death sequence instead.
        if (reviveNumber < 1)
        {
            UIMgr.Instance.ShowDlg(UIDlgId.ReviveDlg);
            reviveNumber++;
        }
        else
        {
            GameOverEffect();
        }
    }
    public void GameOverEffect()
    {
        StartCoroutine(DieAnimation());
    }

    IEnumerator DieAnimation()
    {
        Player.Instance.Die();
        // The defeat dialog waits one second after Die is called. The coroutine runs on this
        // object, so it must still be active.
        yield return new WaitForSeconds(1.0f);
        UIMgr.Instance.ShowDlg(UIDlgId.DefeateDlg);
    }
    /// <summary>
    /// 回到大厅
    /// </summary>
    public void GoBackHomeWindow()
    {
        ClearAllSceneData();
        Player.Instance.ClearScreen();
        UIMgr.Instance.ChangeWindow(UIWindowID.Main);
        CameraMgr.Instance.SetMergeCameraState(true);
        // Deactivating calls OnDisable, which unsubscribes InitData from the start-game event.
        gameObject.SetActive(false);
    }

    private void ClearAllSceneData()
    {
        SceneManager.Instance.ClearDynamicData();
    }
    public void PassLevel()
    {
        // The level number goes up before the success dialog appears, and isPlaying is set to
        // false so play stops while the pass animation runs.
        SceneManager.Instance.AddCurLevel();
        SceneManager.Instance.isPlaying = false;
        PlayWindow.Instance.SetPausePanel(true);
        Player.Instance.PlayPassLevel(() =>
        {
            UIMgr.Instance.ShowDlg(UIDlgId.SuccessDlg);
        });
    }
}
