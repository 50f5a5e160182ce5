/*
 * Level-complete dialog that works out the just-finished level each time it is enabled, treats
 * every fifth level as a boss level and shows the matching award panel and ad button. It derives
 * the jewel award from the level number, and on boss levels it queues jewel and key particle
 * effects in a shared set. Claiming the award returns to the home window, adds the currency, plays
 * the queued particles and hides the dialog. The ad path does the same through a callback with
 * triple jewels. That callback is registered with the ad event table on enable and removed on
 * disable.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuccessDlg : MonoBehaviour
{
    /// <summary>
    /// 关卡等级
    /// </summary>
	[Header("关卡等级")]
    public Text levelText;
    /// <summary>
    /// 奖励钻石数量
    /// </summary>
    [Header("奖励钻石数量")]
    public Text awardText;
    /// <summary>
    /// 奖励钥匙数量
    /// </summary>
    [Header("奖励钥匙数量")]
    public Text keyText;

    /// <summary>
    /// 返回主界面按钮
    /// </summary>
    [Header("返回主界面按钮")]
    public GameObject returnGo;
    /// <summary>
    /// boss关奖励
    /// </summary>
    [Header("boss关奖励")]
    public GameObject bossAwardGo;
    /// <summary>
    /// 普通关奖励
    /// </summary>
    [Header("普通关奖励")]
    public GameObject normalAwardGo;
    /// <summary>
    /// boss广告按钮
    /// </summary>
    [Header("boss广告按钮")]
    public GameObject bossVedioGo;
    /// <summary>
    /// 普通关广告按钮
    /// </summary>
    [Header("普通关广告按钮")]
    public GameObject normalVedioGo;

    /// <summary>
    /// Currency types whose fly-to-main-window effect plays on claim; it is rebuilt on every
    /// enable, so effects never carry over between showings.
    /// </summary>
    [HideInInspector]
    public HashSet<CurrencyType> typeHashSet;
    private bool isBossLevel;
    /// <summary>
    /// 奖励数量
    /// </summary>
    private int awardNum = 2;
    /// <summary>
    /// 当前关卡
    /// </summary>
    private int curLevel = 5;

    void OnEnable()
    {
        // The scene manager's level has already moved past the finished one, so one is subtracted;
        // for example, 11 becomes level 10, which is a boss level.
        curLevel = SceneManager.Instance.CurLevel - 1;
        typeHashSet = new HashSet<CurrencyType>();
        // Level 0 also counts as a boss level, since 0 % 5 is 0.
        isBossLevel = curLevel % 5 == 0;
        Refresh();
        // This registration is paired with the removal in OnDisable.
        AdControl.Instance.eventDic.RegistEvent(EventCode.SuccessReceiveMore, VedioCallBack);
        StatisticsData.Instance.SendData(StatisticsID.CurMaxLevel, SceneManager.Instance.CurLevel);
        AdvertiseMgr.Instance.ResetDefeateCount();
    }

    void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.SuccessReceiveMore, VedioCallBack);
    }

    void Refresh()
    {
        // Integer division truncates: level 10 gives 20 / 5 = 4 jewels, level 7 gives 14 / 5 = 2,
        // and level 0 gives none.
        awardNum = curLevel * 2 / 5;
        levelText.text = curLevel.ToString();
        awardText.text = "x" + awardNum;
        keyText.text = "x1";
        returnGo.SetActive(isBossLevel);
        bossAwardGo.SetActive(isBossLevel);
        bossVedioGo.SetActive(isBossLevel);
        normalAwardGo.SetActive(!isBossLevel);
        normalVedioGo.SetActive(!isBossLevel);
        // Normal levels add nothing to the set, so claiming on them plays no particles.
        if (isBossLevel)
        {
            AddParticleToHashSet(CurrencyType.Jewel);
            AddParticleToHashSet(CurrencyType.BoxKey);
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void Btn_OnGetAwardClick()
    {
        Debugger.LogError("领取奖励......");
        SceneControl.Instance.GoBackHomeWindow();
        // Currency is credited only on boss levels; on a normal level this path adds nothing and
        // only closes the dialog.
        if (isBossLevel)
        {
            CurrencyMgr.Instance.AddCurrency(CurrencyType.BoxKey, 1);
            CurrencyMgr.Instance.AddCurrency(CurrencyType.Jewel, awardNum);
        }
        PlayCurrencyParticle();
        FirstPassBossLevel();
        GetComponent<NewUIDlg>().Hide();

        StatisticsData.Instance.SendData(StatisticsID.EndFighting);
    }

    public void Btn_OnVedioClick()
    {
        AdControl.Instance.ShowAd(AdLocation.SuccessReceiveMore, VedioCallBack);
        StatisticsData.Instance.SendData(StatisticsID.EndFighting);
    }


    void VedioCallBack(bool isSuccess)
    {
        Debugger.LogError("3倍领取......");
        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        SceneControl.Instance.GoBackHomeWindow();
        // The ad reward is three times the derived jewel amount plus one key, whatever the level
        // type; level 10 gives 12 jewels.
        CurrencyMgr.Instance.AddCurrency(CurrencyType.Jewel, awardNum * 3);
        CurrencyMgr.Instance.AddCurrency(CurrencyType.BoxKey, 1);
        PlayCurrencyParticle();
        FirstPassBossLevel();
        GetComponent<NewUIDlg>().Hide();
    }

    private void FirstPassBossLevel()
    {
        if (SceneManager.Instance.CurLevel > 5)
        {
			
        }
    }

    /// <summary>
    /// 设置返回按钮是否显示
    /// </summary>
    /// <param name="isActive"></param>
    public void SetRetunButtonActive(bool isActive)
    {
        returnGo.SetActive(isActive);
    }

    public void AddParticleToHashSet(CurrencyType type)
    {
        typeHashSet.Add(type);
    }

    void PlayCurrencyParticle()
    {
        // Each type has its own main-window animation, and types other than key and jewel are
        // passed over.
        foreach (CurrencyType item in typeHashSet)
        {
            if (item == CurrencyType.BoxKey)
                UIEffectMgr.Instance.MainWindowKeyAnimation(EffectNode.MainWindow, item);
            if (item == CurrencyType.Jewel)
                UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, item);
        }
    }

    public void HideVedioButton()
    {
        normalVedioGo.SetActive(false);
    }
}
