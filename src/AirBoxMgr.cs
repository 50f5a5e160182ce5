/*
 * Keeps a saved queue of pending air boxes and turns them into planes on the merge board. Every
 * add goes through AddAirBox, which appends an entry and writes the whole queue to PlayerPrefs.
 * CreateAirBox then takes entries from the front, saving after each removal and handing each box's
 * ID to MergeMgr.AddPlane. It stops when the queue is empty or MergeMgr reports full vacancy.
 * Boxes that could not be placed stay saved, and UpdateCreateAirBox tries them again later.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 空投箱管理
/// </summary>
public class AirBoxMgr {
    
    private static AirBoxMgr _instance;

    //设置
    private static readonly string Key_MergePlaneSuper_AirBoxList = "Key_MergePlaneSuper_AirBoxList";
    //变量    
    //医疗箱列表
    private List<AirBoxInfo> _airBoxList;
    //医疗箱类型
    private AirBoxType _airBoxType = AirBoxType.FreeBox;

    public static AirBoxMgr Instance {
        get {
            if (_instance == null) {
                _instance = new AirBoxMgr();
            }
            return _instance;
        }
    }
    public AirBoxType GetAirBoxType {
        get {
            return _airBoxType;
        }
    }
    /// <summary>
    /// Loading here means the first access to Instance restores the queue saved by an earlier
    /// session.
    /// </summary>
    public AirBoxMgr()
    {
        //加载数据
        GetAirBoxData();
    }
    /// <summary>
    /// 自动视屏空投，及空投是救援，募集，还是免费
    /// </summary>
    public void AddAirBoxSelf(AirBoxType type)
    {
        // On a full board this box is dropped rather than queued, whereas BuyAirBox and
        // VedioAddAirBox queue first and only the placing step is skipped.
        if (MergeMgr.Instance.IsFullVacancy()) return;
        //加入数据文件
        AddAirBox( new AirBoxInfo(PlaneMergeMgr.Instance.GetCurAirBoxLevel(), type) );
        //生成
        CreateAirBox(true);
    }
    /// <summary>
    /// 购买,及商店救援，募集，免费
    /// </summary>
    public void BuyAirBox(AirBoxInfo _info) {
        //加入数据文件
        AddAirBox(_info);
        //生成
        CreateAirBox();
    }
    
    public int GetAirBoxNumber()
    {
        if (_airBoxList != null)
            return _airBoxList.Count;
        else
            return 0;
    }
    private void AddAirBox(AirBoxInfo _info)
    {
        if (_airBoxList == null) GetAirBoxData();
        _airBoxList.Add(_info);
        SaveAirBoxData();
    }
    public bool IsNullForList()
    {
        if (_airBoxList == null || _airBoxList.Count == 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 视频添加盒子
    /// </summary>
    public void VedioAddAirBox(AirBoxType type)
    {
        //直接生成4个等级+1盒子
        for (int i = 0; i < 4; i++)
        {
            // If the current level is 3, this queues four boxes with ID 4, and then all of them
            // are placed at once where room allows.
            AddAirBox(new AirBoxInfo(PlaneMergeMgr.Instance.GetCurAirBoxLevel() + 1, type));
        }
        UpdateCreateAirBox();
    }
    /// <summary>
    /// 更新生成盒子
    /// </summary>
    public void UpdateCreateAirBox()
    {
        CreateAirBox(true);
    }
    /// <summary>
    /// 生成空投箱，是否免费类型
    /// </summary>
    private void CreateAirBox(bool isFreeBox = false)
    {
        int value = 0;
        if (IsNullForList() || MergeMgr.Instance.IsFullVacancy())
        {
            return;
        }
        // The front entry is removed and saved before AddPlane is called, so the stored queue
        // never still lists a box that was already placed.
        int _id = _airBoxList[0].boxID;
        _airBoxType = _airBoxList[0].boxType;
        _airBoxList.RemoveAt(0);
        SaveAirBoxData();
        // The ID is passed negated, so ID 4 is sent as -4, and the out value is not used here.
        MergeMgr.Instance.AddPlane(-_id, out value, isFreeBox);
        // Each call places one box, so with three queued and room for two, two are placed and one
        // stays saved for a later UpdateCreateAirBox.
        CreateAirBox(isFreeBox);
    }
    
    private void SaveAirBoxData() {
        string data = string.Empty;
        if (_airBoxList != null && _airBoxList.Count != 0) {
            for (int i = 0; i < _airBoxList.Count; i++) {
                // Each entry is written as ID, dash, type number and semicolon, so boxes (5, type
                // 1) and (6, type 0) give "5-1;6-0;". An empty list saves an empty string.
                data += _airBoxList[i].boxID + "-" + (int)_airBoxList[i].boxType + ";";
            }
        }
        PlayerPrefs.SetString(Key_MergePlaneSuper_AirBoxList, data);
    }
    private void GetAirBoxData() {
        // The list is always replaced with a fresh one, so calling this again discards unsaved
        // entries before parsing the stored string.
        _airBoxList = new List<AirBoxInfo>();
        string data = PlayerPrefs.GetString(Key_MergePlaneSuper_AirBoxList, string.Empty);
        string[] boxes = data.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Empty or missing data gives an empty list; an entry missing its type part throws on
        // parts[1].
        if (boxes.Length != 0 && boxes != null) {
            for (int i = 0; i < boxes.Length; i++) {
                string[] parts = boxes[i].Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (parts != null && parts.Length != 0){
                    AirBoxInfo _info = new AirBoxInfo(int.Parse(parts[0]), (AirBoxType)int.Parse(parts[1]));
                    _airBoxList.Add(_info);
                }
            }
        }
    }
}
