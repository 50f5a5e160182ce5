/*
 * Central UI switchboard: InitData indexes the inspector arrays of windows, tips and dialogs by
 * their ids, and the public methods show, hide or query them through those dictionaries. ShowDlg,
 * ShowTip, HideDlg, HideTip and JudgeWindowActive index the dictionaries directly, so they throw
 * on an id that was not in the arrays. Start decides what appears first: an offline-earnings
 * dialog after at least three minutes away, the guidance tip while the guide is unfinished, and
 * always the Main window. The away time comes from the current time written to PlayerPrefs when
 * the object is disabled, the app quits or it pauses.
 */
using UnityEngine;
using System.Collections.Generic;
using Params;

/// <summary>
/// UI管理类
/// </summary>
public class UIMgr : MonoBehaviour
{
    [Header("Winow列表")]
    public NewUIWindow[] uiWindows;

    [Header("tip列表")]
    public NewUITip[] uiTips;

    [Header("dlg列表")]
    public NewUIDlg[] uiDlgs;

    public static readonly string Key_LuckyAwardTimes = "Key_LuckyAwardTimes";

    [HideInInspector]
    public UIWindowID _curWondow;
    private Dictionary<UIWindowID, NewUIWindow> _dicWindow = new Dictionary<UIWindowID, NewUIWindow>();
    private Dictionary<UITipId, NewUITip> _dicTip = new Dictionary<UITipId, NewUITip>();
    private Dictionary<UIDlgId, NewUIDlg> _dicDlg = new Dictionary<UIDlgId, NewUIDlg>();
    public static UIMgr Instance;

    void Awake()
    {
        Instance = this;
        // Only the first touch is reported while this is off, for the whole app.
        Input.multiTouchEnabled = false;
    }

    void Start()
    {
        // Must run first, because ShowDlg, ShowTip and ChangeWindow below read the dictionaries it
        // fills.
        InitData();
        //主界面的显示相关
        GuideStep guideStep = GuideMgr.Instance.GetGuideSate;
        // The dialog needs a returning player with the guide finished and at least three minutes
        // since the saved time. Saved 10:00:00 and now 10:02:59 gives 2.98 minutes and no dialog,
        // while 10:03:00 shows it.
        if (Launch.isFirstEnterGame == false && guideStep == GuideStep.Finish)
        {
            string lastBackstageTimeStr = PlayerPrefs.GetString(Common.Key_OffLineEarning);
            // Parses the string saved by ToString in OnDisable, OnApplicationQuit and
            // OnApplicationPause with the current culture. A missing key or a time the current
            // culture can't read offers no dialog.
            System.DateTime lastBackstageTime;
            if (System.DateTime.TryParse(lastBackstageTimeStr, out lastBackstageTime) && (System.DateTime.Now - lastBackstageTime).TotalMinutes >= 3.0)
            {
                ShowDlg(UIDlgId.OffLineDlg);
            }
        }
        if (guideStep != GuideStep.Finish)
        {
            // A guide left at Two_PlayGame is set back to One_FirstPlayGame and
            // SceneManager.LoadingData(1, true) is called before the guidance tip shows.
            if (guideStep == GuideStep.Two_PlayGame)
            {
                GuideMgr.Instance.SetGuideState(GuideStep.One_FirstPlayGame);
                SceneManager.Instance.LoadingData(1, true);
            }
            ShowTip(UITipId.GuidanceTip);
            GuideMgr.Instance.UpdateGuideEvent();
        }
        // Runs in every case. It only touches windows, so a dialog or tip opened above stays
        // visible.
        ChangeWindow(UIWindowID.Main);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowTip(UITipId.ExitTip);
        }
    }

    void InitData()
    {
        for (int i = 0; i < uiWindows.Length; i++)
        {
            NewUIWindow uiWindow = uiWindows[i];
           UIWindowID windowID=uiWindow.window;
            // TryGetValue overwrites the local variable, which is why the array element is stored
            // instead. The first entry for an id wins and later duplicates are ignored.
            if (_dicWindow.TryGetValue(windowID, out uiWindow) == false)
            {
                _dicWindow[windowID] = uiWindows[i];
            }
        }

        for (int i = 0; i < uiTips.Length; i++)
        {
            NewUITip uiTip = uiTips[i];
            UITipId tipID = uiTip.tip;
            if (_dicTip.TryGetValue(tipID, out uiTip) == false)
            {
                _dicTip[tipID] = uiTips[i];
            }
        }

        for (int i = 0; i < uiDlgs.Length; i++)
        {
            NewUIDlg uiDlg = uiDlgs[i];
            UIDlgId dlgId = uiDlg.dlg;
            if (_dicDlg.TryGetValue(dlgId, out uiDlg) == false)
            {
                _dicDlg[dlgId] = uiDlgs[i];
            }
        }
    }

    /// <summary>
    /// 切换窗口
    /// </summary>
    /// <param name="id">窗口ID</param>
    public void ChangeWindow(UIWindowID id)
    {
        // The id is recorded even if no window has it, in which case every window is hidden.
        _curWondow = id;
        foreach (UIWindowID item in  _dicWindow.Keys)
        {
            if (id == item)
                _dicWindow[item].Show();
            else
                _dicWindow[item].Hide();
        }
           
    }

    /// <summary>
    /// 显示对话框
    /// </summary>
    /// <param name="id">对话框ID</param>
    public void ShowDlg(UIDlgId id)
    {
        _dicDlg[id].Show();
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="id">提示ID</param>
    /// <param name="p">参数</param>
    public void ShowTip(UITipId  id, Params.Params p=null)
    {
        _dicTip[id].Show();
        // Parameters are passed after Show, and p defaults to null.
        _dicTip[id].GetComponent<NewUITip>().SetParam(p);
    }

    /// <summary>
    /// 隐藏对话框
    /// </summary>
    /// <param name="id">对话框ID</param>
    public void HideDlg(UIDlgId id)
    {
        _dicDlg[id].Hide();
    }

    /// <summary>
    /// 隐藏提示
    /// </summary>
    public void HideTip(UITipId id)
    {
        _dicTip[id].Hide();
    }
    /// <summary>
    /// 判断窗口是否可用
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public bool JudgeWindowActive(UIWindowID _id)
    {
        return _dicWindow[_id].gameObject.activeSelf;
    }

    /// <summary>
    /// 判断弹出框是否可用
    /// </summary>
    /// <returns></returns>
    public bool JudgeTipActive()
    {
        bool isActive = false;
        // True as soon as any tip's own GameObject is active. activeSelf ignores inactive parents,
        // and an empty dictionary gives false.
        foreach (var item in _dicTip)
        {
            isActive = item.Value.gameObject.activeSelf;
            if (isActive)
                break;
        }
        return isActive;
    }
    /// <summary>
    /// 判断对话框是否可用
    /// </summary>
    /// <returns></returns>
    public bool JudgeDlgActive()
    {
        bool isActive = false;
        // Same rule as JudgeTipActive, applied to dialogs.
        foreach (var item in _dicDlg)
        {
            isActive = item.Value.gameObject.activeSelf;
            if (isActive)
                break;
        }
        return isActive;
    }


    void OnEnable()
    {
       
    }

    void OnDisable()
    {
        // Local time in the current culture's default format, read back by the TryParse in Start.
        string currentTime = System.DateTime.Now.ToString();
        PlayerPrefs.SetString(Common.Key_OffLineEarning, currentTime);
    }

    void OnApplicationQuit()
    {
        string currentTime = System.DateTime.Now.ToString();
        PlayerPrefs.SetString(Common.Key_OffLineEarning, currentTime);
    }

    void OnApplicationPause(bool isPause)
    {
        // Only pausing, not resuming, saves the time, so the stored value marks when the player
        // left.
        if (isPause)
        {
            string currentTime = System.DateTime.Now.ToString();
            PlayerPrefs.SetString(Common.Key_OffLineEarning, currentTime);
        }
    }

    public void OnApplicationFocus(bool focus)
    {
       
    }
}
