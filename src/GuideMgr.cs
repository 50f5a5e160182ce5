/*
 * Keeps tutorial progress in a lazily created singleton backed by PlayerPrefs. The current guide
 * step is stored as an integer string, and per-stage completion is stored as a comma-separated
 * list of 0/1 flags. LoadingData must run before the stage methods, because it builds the list
 * they index. SetGuideState saves the step at once, and UpdateGuideEvent pushes the current step
 * to any OnGuideEvent subscriber. ChangeStageGuide writes a 1 into one slot and re-saves the whole
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideMgr{
    static GuideMgr _instance=null;
    public static GuideMgr Instance{
        get{
            if(_instance==null){
                _instance=new GuideMgr();
            }
            return _instance;
        }
    }

    //Key
    static readonly string Key_MergePlane_GuideStatue="Key_MergePlane_GuideStatue";
    static readonly string Key_MergePlane_StageGuide="Key_MergePlane_StageGuide";

    //Param
    GuideStep _guideState=GuideStep.One_FirstPlayGame;
    public System.Action<GuideStep> OnGuideEvent;
    GuideDriver _targetDriver;

    public System.Action<GuideStageType> OnStageGuideEvent;
    List<int> stageGuideList;

    //Others
    public void LoadingData(){
        // Defaults to step value 1 when nothing is saved; a saved string that is not an integer
        // makes int.Parse throw.
        _guideState=(GuideStep)int.Parse(PlayerPrefs.GetString(Key_MergePlane_GuideStatue,"1"));
        GetStageGuideData();
    }
    public GuideStep GetGuideSate{
        get{ return _guideState; }
    }
    public GuideDriver TargetGuideDriver{
        get{
            return _targetDriver;
        }
        set{
            _targetDriver=value;
        }
    }

    public void UpdateGuideEvent(){
        if (OnGuideEvent != null) {
            OnGuideEvent(_guideState);
        }
    }

    public void SetGuideState(GuideStep _step){
        _guideState=_step;
        SaveGuideStatue();
    }

    void SaveGuideStatue(){
        PlayerPrefs.SetString(Key_MergePlane_GuideStatue,((int)_guideState).ToString());
    }
    void OnApplicationPause(){
        SaveGuideStatue();
    }
    void OnApplicationQuit(){
        SaveGuideStatue();
    }

    #region For Stage Guide
    void GetStageGuideData(){
        // With no saved value, seven zeros are written, so the stored string becomes
        // "0,0,0,0,0,0,0" and every stage reads as unfinished.
        int size=7;
        stageGuideList = new List<int>();

        string value = PlayerPrefs.GetString (Key_MergePlane_StageGuide, string.Empty);
        if (value == null || value == string.Empty) {
            for (int i = 0; i < size; i++) {
                stageGuideList.Add (0);
                value += 0;
                if (i < size - 1) {
                    value += ",";
                }
            }
            PlayerPrefs.SetString (Key_MergePlane_StageGuide, value);
        }
        else {
            stageGuideList = Common.ParseCommaString (value);
        }
    }
    void SaveStageGuideData(){
        string data = string.Empty;
        if (stageGuideList.Count != 0 || stageGuideList != null) {
            for (int i = 0; i < stageGuideList.Count; i++) {
                data += stageGuideList [i];
                if (i < stageGuideList.Count - 1) {
                    data += ",";
                }
            }
        } else {
            Debugger.LogError ("The list data is null or not instance!");
            return;
        }
        PlayerPrefs.SetString (Key_MergePlane_StageGuide, data);
    }

    public void ChangeStageGuide(GuideStageType type){
        // The slot is chosen by the enum's integer value, so a value outside the loaded list
        // throws; with seven slots, only 0 to 6 are valid.
        stageGuideList [(int)type] = 1;
        SaveStageGuideData ();
    }

    public bool IsFinishGuideStage(GuideStageType type){
        // Only the flag value 1 counts as finished.
        return stageGuideList[(int)type]==1;
    }

    public int ReturnGuideListCount(){
        return stageGuideList.Count;
    }

    #endregion
}
