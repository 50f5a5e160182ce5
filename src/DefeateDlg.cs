/*
 * Fills in the defeat dialog each time it is shown, with the level, a tip and a consolation
 * reward, and grants that reward when the player returns home. Refresh chooses the reward from the
 * fill amount of PlayWindow's progress bar. Gold is given at half progress or less. Above that,
 * other stages roll for one key or two jewels, and BigBoss stages always give two jewels. The
 * button handler adds the stored awardType and awardNumber, so Refresh must run first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 失败框
/// </summary>
public class DefeateDlg : MonoBehaviour
{
    [Header("关卡等级")]
    public Text levelText;

    [Header("奖励金币数量")]
    public Text awardText;

    [Header("提示")]
    public Text hintText;

    public GameObject keyGo;
    public GameObject goldGo;
    public GameObject jewelGo;

    /// <summary>
    /// Set by Refresh and read by the return button handler.
    /// </summary>
    CurrencyType awardType;
    long awardNumber;

    void OnEnable()
    {
        Refresh();
        // Counts one defeat every time the dialog becomes active.
        AdvertiseMgr.Instance.AddDefeateCount(1);
    }

    void Refresh()
    {
        levelText.text = SceneManager.Instance.CurLevel.ToString();

        int airBoxLevel = PlaneMergeMgr.Instance.GetCurAirBoxLevel();

        hintText.text = Launch.Instance._messageTipsConfig.GetMsg();

        // Progress in the range 0 to 1, used as the reward tier.
        var playRate = PlayWindow.Instance.fillImage.fillAmount;

        if (Spawner.Instance.CurStageType != StageType.BigBoss)
        {
            if (playRate <= 0.5f)
            {
                goldGo.SetActive(true);
                keyGo.SetActive(false);
                jewelGo.SetActive(false);
                // Gold equals the initial price of the plane at the current box level.
                awardNumber = PlaneMergeMgr.Instance.GetPlaneMergeInfo(airBoxLevel).initialPrice;
                awardType = CurrencyType.Gold;
            }
            else
            {
                bool isKey = false;

                if (playRate <= 0.8f)
                {
                    // Random.Range with ints returns 0 to 99, so 80 to 99 gives a 20% key chance.
                    // Example: a playRate of 0.7 lands here.
                    isKey = Random.Range(0, 100) >= 80;
                }
                else
                {
                    // Past 0.8 progress, 60 to 99 raises the key chance to 40%.
                    isKey = Random.Range(0, 100) >= 60;
                }

                goldGo.SetActive(false);
                keyGo.SetActive(isKey);
                jewelGo.SetActive(!isKey);

                awardType = isKey ? CurrencyType.BoxKey : CurrencyType.Jewel;

                // One key, or two jewels on a miss.
                awardNumber = isKey ? 1 : 2;
            }

        }
        else
        {
            if (playRate <= 0.5f)
            {
                goldGo.SetActive(true);
                keyGo.SetActive(false);
                jewelGo.SetActive(false);
                awardNumber = PlaneMergeMgr.Instance.GetPlaneMergeInfo(airBoxLevel).initialPrice;
                awardType = CurrencyType.Gold;
            }
            else
            {
                goldGo.SetActive(false);
                keyGo.SetActive(false);
                jewelGo.SetActive(true);

                awardType = CurrencyType.Jewel;
                awardNumber = 2;
            }
        }

        awardText.text = "x" + Common.ConvertIntToString(awardNumber);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 返回主界面按钮
    /// </summary>
    public void Btn_OnReturnMainWindowClick()
    {
        // Leaves the battle view and closes this dialog before granting the reward.
        SceneControl.Instance.GoBackHomeWindow();
        GetComponent<NewUIDlg>().Hide();

        CurrencyMgr.Instance.AddCurrency(awardType, awardNumber);

        // Keys use their own animation, while gold and jewels share the currency animation.
        switch (awardType)
        {
            case CurrencyType.Gold:
                UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Gold);
                break;
            case CurrencyType.Jewel:
                UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Jewel);
                break;
            case CurrencyType.BoxKey:
                UIEffectMgr.Instance.MainWindowKeyAnimation(EffectNode.MainWindow, CurrencyType.BoxKey);
                break;
            default:break;
        }

        StatisticsData.Instance.SendData(StatisticsID.EndFighting);
    }
}
