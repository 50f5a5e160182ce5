/*
 * Runs the daily sign-in dialog. On enable it shows itself, refreshes each day item, switches
 * between the claim buttons and the already-signed hint using SignInMgr's state, and listens for
 * the sign-in ad callback. A normal claim grants the current day's reward once. The double claim
 * shows an ad, and when AndroidCB reports success it grants the reward twice and advances a daily
 * task. GetAward adds the currency, records the sign-in, refreshes the dialog, plays a gold
 * animation or shows a video-reward tip, and hides the dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignInDlg : MonoBehaviour
{
    [Header("签到")]
    public GameObject signInGo;
    [Header("双倍领取")]
    public GameObject doubleGetGo;
    [Header("提示")]
    public GameObject hintGo;
    [Header("签到itemList")]
    public List<SignInItem> itemList;

    public DlgAction dlgAction;

    public Sprite jewelIcon;
    void OnEnable()
    {
        dlgAction.Show();
        Refresh();
        this.GetComponent<DlgAction>().Show();
        AdControl.Instance.eventDic.RegistEvent(EventCode.LoginSignIn, AndroidCB);
    }

    void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.LoginSignIn, AndroidCB);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Refresh()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Refresh();
        }
        bool isSignIn = SignInMgr.Instance.GetState;
        signInGo.SetActive(!isSignIn);
        doubleGetGo.SetActive(!isSignIn);
        hintGo.SetActive(isSignIn);
    }

    void GetAward(int multiple)
    {
        int curDay = SignInMgr.Instance.CurDay;
        int number = 0;
        CurrencyType currencyType = CurrencyType.Jewel;
        for (int i = 0; i < itemList.Count; i++)
        {
            // If no item matches the current day, number stays 0 and the currency stays Jewel. If
            // several items match, the last one is used.
            if (itemList[i].days == curDay)
            {
                number = itemList[i].goldNum;
                currencyType = itemList[i]._type;
            }
        }
        Debugger.LogError("number : " + number);
        // For example, a goldNum of 50 with multiple 2 adds 100.
        CurrencyMgr.Instance.AddCurrency(currencyType, number * multiple);
        SignInMgr.Instance.SignInAward();
        Refresh();
        if (multiple == 1)
        {
            UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Jewel);
        }
        else
        {
            UIMgr.Instance.ShowTip(UITipId.VedioHintTip, Params.Factory.Create(new VedioAwardInfo(jewelIcon, "钻石x" + Common.ConvertIntToString(number * multiple), VedioAwardType.Jewel)));
        }
        this.GetComponent<DlgAction>().Hide(false);
    }
    public void Btn_OnSignInClick()
    {
        // Both claim buttons return early once today is already signed, so the state check blocks
        // a second claim through them.
        if (SignInMgr.Instance.GetState)
        {
            return;
        }
        GetAward(1);
        StatisticsData.Instance.SendData(StatisticsID.SignIn);
    }

    public void Btn_OnDooubleAwardClick()
    {
        if (SignInMgr.Instance.GetState)
        {
            return;
        }
        AdControl.Instance.ShowAd(AdLocation.LoginSignIn, AndroidCB);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip, null);
    }

    void AndroidCB(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        GetAward(2);
        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
    }

    public void Btn_OnExitClick()
    {
        this.GetComponent<DlgAction>().Hide(false);
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }
}
