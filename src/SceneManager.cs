/*
 * Keeps one lazily created shared instance holding the session's level, enemy count and score, and
 * saves level progress in PlayerPrefs. LoadingData sets the level from saved progress or a test
 * index, ClearDynamicData resets score and enemies, and StartPlayerGame starts play and notifies
 * subscribers.
 */
using System;
using UnityEngine;

public class SceneManager
{
    private static SceneManager _instance;
    public static SceneManager Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new SceneManager();
            }
            return _instance;
        }
    }

    public bool isPlaying;

    public Action<float> OnFillAmountEvent;

    private int _curLevel;
    
    private int _curEnemyNum;
    public int CurEnemyNum
    {
        get { return _curEnemyNum; }
    }

    private int _playScore;

    private readonly string Key_historyMaxScore = "Key_historyMaxScore";

    private readonly string Key_curLevel = "Key_curLevel";

    public Action onStartGame;
    
    public void AddEnemyNum(int num)
    {
        _curEnemyNum += num;
    }
    
    public void ClearDynamicData()
    {
        _playScore = 0;
        _curEnemyNum = 0;
    }

    public void LoadingData(int index, bool isOpenTest =false)
    {
        if (isOpenTest)
        {
            _curLevel = index;
        }
        else
        {
            // Falls back to level 1 when nothing has been saved.
            _curLevel = PlayerPrefs.GetInt(Key_curLevel, 1);
        }
    }
    
    public int PlayScore
    {
        get
        {
            return _playScore;
        }
    }
    
    public void AddCurLevel()
    {
        _curLevel++;
        // Saves at once so the next LoadingData resumes there; level 3 becomes 4 and 4 is stored.
        PlayerPrefs.SetInt(Key_curLevel, _curLevel);
    }

    public int CurLevel
    {
        get
        {
            // An unloaded zero level is read as level 1 and written back.
            if (_curLevel == 0)
            {
                _curLevel = 1;
            }
            return _curLevel;
        }
    }

    public void StartPlayerGame()
    {
        Launch.Instance.ShowSceneStartObject();
        isPlaying = true;
        // Runs after isPlaying is set, so subscribers see play as started.
        onStartGame?.Invoke();
    }
}
