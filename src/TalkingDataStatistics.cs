/*
 * Reports game analytics through TalkingData. Awake publishes the instance, and InitSDK starts a
 * session and sets an anonymous account keyed by the device id, with the player's level if one is
 * given. Regaining focus restarts the session and account without a level, while pausing or
 * quitting ends the session.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkingDataStatistics : MonoBehaviour
{
    public static TalkingDataStatistics Instance;

    private TDGAAccount account;

    private string appId = "YOUR_TALKINGDATA_APP_ID";

    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitSDK(int curLevel)
    {
        Debugger.LogError("InitSDK");
        TalkingDataGA.OnStart(appId, "TalkingData");
        InitAccountId(curLevel);
    }

    public void InitAccountId(int curLevel = -1)
    {
        account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        account.SetAccountType(AccountType.ANONYMOUS);
        // A value of -1 means no level is known, as when focus returns.
        if (curLevel != -1)
        {
            account.SetLevel(curLevel);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            TalkingDataGA.OnStart(appId, "TalkingData");
            InitAccountId();
        }
    }

    void OnApplicationQuit()
    {
        TalkingDataGA.OnEnd();
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            TalkingDataGA.OnEnd();
        }
    }

    #region　广告

    public void StatisticsAdEvent(string eventName, string param = null)
    {
        // With a parameter, this sends a one-entry dictionary keyed by the event name, so
        // ("AdShow", "reward") becomes {AdShow: reward}; without one, it sends no parameters.
        TalkingDataGA.OnEvent(eventName, param == null ? null : new Dictionary<string, object> { { eventName, param } });
    }

    #endregion
}
