using System;
using UnityEngine;

/// <summary>
/// Plays rewarded videos through the native side and receives its answer (UnitySendMessage to
/// this object's OnVideoResult with "id,result"), which runs the handlers registered on eventDic.
/// </summary>
public class AdControl : MonoBehaviour
{
    private static AdControl _instance;

    public EventDictionary<EventCode> eventDic = EventDictionary<EventCode>.Create();

    public static AdControl Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AdControl");
                go.AddComponent<AdControl>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// The dialogs register callBack on eventDic too, so the answer reaches it through eventDic.
    /// </summary>
    public void ShowAd(AdLocation location, Action<bool> callBack)
    {
        AndroidUtil.Instance.sendAD((int)location);
    }

    /// <summary>
    /// The native side's answer: "id,1" when the video was watched to the end.
    /// </summary>
    public void OnVideoResult(string message)
    {
        string[] parts = message.Split(',');
        bool result = parts.Length > 1 && parts[1] == "1";
        eventDic.Execute((EventCode)int.Parse(parts[0]), result);
        if (AdvertiseMgr.Instance.OnWaitingTipHideEvent != null)
        {
            AdvertiseMgr.Instance.OnWaitingTipHideEvent();
        }
    }
}
