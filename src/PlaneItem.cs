/*
 * Shows one plane level in a shop and buys it. Refresh reads the level, icon, unlock state,
 * purchase type and price from the managers, then sets the button widgets and background sprites
 * for one of five states. Btn_OnBuyClick spends gold or jewels through ExpendMgr, or shows an ad
 * through AdControl, and each success queues an airdrop box of this level and refreshes the owning
 * ShopGroup. The ad path shares the static MergePanel.isShopFree flag and the shopFreeBuy timer
 * with every entry. CallBack clears the flag and starts a timer that sets it again, and Update
 * shows the countdown while the entry is in its ad state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneItem : MonoBehaviour
{
    /// <summary>
    /// 飞机等级索引
    /// </summary>
    public int index;
    /// <summary>
    /// 当前飞机的购买方式
    /// </summary>
    public BuyPlaneType _buyType;

    [Header("等级")]
    public Text levelText;
    [Header("飞机图片")]
    public Image icon;
    [Header("按钮_明")]
    public GameObject brightGo;
    [Header("按钮_暗")]
    public GameObject darkGo;
    [Header("金币")]
    public GameObject goldGo;
    [Header("钻石")]
    public GameObject jewelGo;
    [Header("货币数量")]
    public Text currencyText;
    [Header("广告按钮")]
    public GameObject vedioGo;
    [Header("未解锁/不能购买")]
    public Text norUnlockText;
    [Header("CDImage")]
    public GameObject CDImageGo;
    [Header("倒计时时间")]
    public Text countDownText;
    [Header("问号")]
    public GameObject questionGo;

    /// <summary>
    /// 加载/解锁的底图集合
    /// </summary>
    [Header("底图集合")]
    public Sprite[] loadSprites;
    /// <summary>
    /// 按钮文字+图集合
    /// </summary>
    [Header("按钮图集合")]
    public Sprite[] btnSprites;

    [HideInInspector]
    public ShopGroup _shopGroup;
    public System.Action OnVedioEvent = null;

    /// <summary>
    /// 当前的购买的货币类型
    /// </summary>
    private CurrencyType _currencyType;

    /// <summary>
    /// 购买的数量
    /// </summary>
    private long currencyNumber;

    /// <summary>
    /// CallBack is subscribed to ShopBuyForVedio events. RemoveEvent removes the same method on the
    /// same instance, and delegate equality lets that removal match this subscription.
    /// </summary>
    public void RegistEvent()
    {
        AdControl.Instance.eventDic.RegistEvent(EventCode.ShopBuyForVedio, CallBack);
    }

    public void RemoveEvent()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.ShopBuyForVedio, CallBack);
    }

    /// <summary>
    /// Both overlays start hidden. For an ad entry, Update shows the cooldown image again on the
    /// next frame if the free offer is not ready.
    /// </summary>
    private void OnEnable()
    {
        CDImageGo.SetActive(false);
        vedioGo.SetActive(false);
    }
    private void Update()
    {
        // This runs every frame only while the entry stays in the ad state. It shows the cooldown
        // image whenever the shared free flag is off, together with the time left on the
        // shopFreeBuy timer.
        if (_buyType == BuyPlaneType.Vedio)
        {
            CDImageGo.SetActive(!MergePanel.isShopFree);
            countDownText.text = TimerMgr.Instance.GetCruTimerData(MergePanel.shopFreeBuy);
        }
    }

    public void Refresh()
    {
        levelText.text = "Lv." + index.ToString();
        icon.sprite = Launch.Instance._planeIconListConfig.GetPlaneIcon(index);
        // For example, with a highest unlocked level of 5, level 6 shows the question mark and
        // hides the real icon.
        bool isShowQuestion = index > PlaneMergeMgr.Instance.GetMaxUnlockLevel;
        questionGo.SetActive(isShowQuestion);
        icon.gameObject.SetActive(!isShowQuestion);

        _buyType = PlaneMergeMgr.Instance.GetBuyPlaneType(index);
        // The ad purchase is offered only while the shared free flag is set. During the cooldown
        // the entry is sold for gold instead.
        if (_buyType == BuyPlaneType.Vedio)
        {
            _buyType = MergePanel.isShopFree ? BuyPlaneType.Vedio : BuyPlaneType.Gold;
        }
        // The price and currency type are read for every state. _currencyType is what
        // Btn_OnBuyClick later passes to ExpendMgr.
        currencyNumber = PlaneMergeMgr.Instance.GetPlanePrice(index, out _currencyType);
        // These are the gold-style defaults. The NotBuy and NotUnLock cases set no sprites, so
        // they keep these.
        GetComponent<Image>().sprite = loadSprites[0];
        brightGo.GetComponent<Image>().sprite = btnSprites[0];
        switch (_buyType)
        {
            case BuyPlaneType.Gold:
                // A price equal to the balance counts as affordable. With a price of 1000 and 999
                // gold, the bright image turns off and the dark cover shows.
                bool isHaveMoney = currencyNumber <= CurrencyMgr.Instance.GetGold;
                brightGo.GetComponent<Image>().enabled = isHaveMoney;
                darkGo.SetActive(!isHaveMoney);
                goldGo.SetActive(true);
                jewelGo.SetActive(false);
                currencyText.gameObject.SetActive(true);
                currencyText.text = Common.ConvertIntToString(currencyNumber);
                norUnlockText.gameObject.SetActive(false);
                GetComponent<Image>().sprite = loadSprites[0];
                brightGo.GetComponent<Image>().sprite = btnSprites[0];
                break;
            case BuyPlaneType.Vedio:
                brightGo.GetComponent<Image>().enabled = true;
                darkGo.SetActive(false);
                goldGo.SetActive(false);
                jewelGo.SetActive(false);
                currencyText.gameObject.SetActive(false);
                norUnlockText.gameObject.SetActive(false);
                // Index 1 of both sprite arrays is the ad look, index 0 the gold look and index 2
                // the jewel look, so each array needs at least three entries.
                GetComponent<Image>().sprite = loadSprites[1];
                brightGo.GetComponent<Image>().sprite = btnSprites[1];
                break;
            case BuyPlaneType.Jewel:
                bool isHaveJewel = currencyNumber <= CurrencyMgr.Instance.GetJewel;
                brightGo.GetComponent<Image>().enabled = isHaveJewel;
                darkGo.SetActive(!isHaveJewel);
                goldGo.SetActive(false);
                jewelGo.SetActive(true);
                currencyText.gameObject.SetActive(true);
                currencyText.text = Common.ConvertIntToString(currencyNumber);
                norUnlockText.gameObject.SetActive(false);
                GetComponent<Image>().sprite = loadSprites[2];
                brightGo.GetComponent<Image>().sprite = btnSprites[2];
                break;
            case BuyPlaneType.NotBuy:
                brightGo.GetComponent<Image>().enabled = false;
                darkGo.SetActive(true);
                goldGo.SetActive(false);
                jewelGo.SetActive(false);
                currencyText.gameObject.SetActive(false);
                norUnlockText.gameObject.SetActive(true);
                norUnlockText.text = "无法购买";
                break;
            case BuyPlaneType.NotUnLock:
                brightGo.GetComponent<Image>().enabled = false;
                darkGo.SetActive(true);
                goldGo.SetActive(false);
                jewelGo.SetActive(false);
                currencyText.gameObject.SetActive(false);
                norUnlockText.gameObject.SetActive(true);
                norUnlockText.text = "未解锁";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 购买按钮被点击时
    /// </summary>
    public void Btn_OnBuyClick()
    {
        // Clicks on locked or unbuyable levels are ignored with no tip.
        if (_buyType == BuyPlaneType.NotBuy || _buyType == BuyPlaneType.NotUnLock)
        {
            return;
        }
        if (_buyType == BuyPlaneType.Gold || _buyType == BuyPlaneType.Jewel)
        {
            // A purchase goes ahead only when MergeMgr.IsFullVacancy returns false; otherwise a
            // tip is shown and nothing is spent.
            if (!MergeMgr.Instance.IsFullVacancy())
            {
                ExpendMgr.Instance.Buy(_currencyType, currencyNumber, (bool isSuccess) =>
                {
                    if (isSuccess)
                    {
                        // On success a shop-type airdrop box of this level is queued. The index is
                        // also passed to achievement progress, and jewel purchases send an extra
                        // statistic.
                        AirBoxMgr.Instance.BuyAirBox(new AirBoxInfo(index, AirBoxType.ShopBox));
                        _shopGroup.RefreshItem();
                        TaskMgr.Instance.UpdateTaskDegreeData_Achievement(index);
                        UIEffectMgr.Instance.CreateShowTipText("购买成功!");
                        if (_currencyType == CurrencyType.Jewel)
                        {
                            StatisticsData.Instance.SendData(StatisticsID.ShopBuyByDiamond);
                        }
                    }
                    else
                    {
                        UIEffectMgr.Instance.CreateShowTipText("货币不足!");
                    }
                });
            }
            else
            {
                UIEffectMgr.Instance.CreateShowTipText("没有多余机坪!");
            }
        }
        else
        {
            if (!MergeMgr.Instance.IsFullVacancy())
            {
                // The result arrives later through CallBack. The waiting tip and the statistic are
                // sent at click time, before the ad's outcome is known.
                AdControl.Instance.ShowAd(AdLocation.ShopBuyForVedio, CallBack);
                UIMgr.Instance.ShowTip(UITipId.WaitingTip, null);
                StatisticsData.Instance.SendData(StatisticsID.ShopBuyByVedio);
            }
            else
            {
                UIEffectMgr.Instance.CreateShowTipText("没有多余机坪!");
            }
        }
    }

    private void CallBack(bool isSuccess)
    {
        // The flag is cleared whatever the ad's result, so a failed ad still starts the cooldown.
        MergePanel.isShopFree = false;

        if (isSuccess)
        {
            // On success a box of the ad-purchase type is queued. PlaneBox gives this type its
            // extra particle effect.
            AirBoxMgr.Instance.BuyAirBox(new AirBoxInfo(index, AirBoxType.VedioBuyBox));
            _shopGroup.RefreshItem();
            UIMgr.Instance.ShowTip(UITipId.VedioHintTip, Params.Factory.Create(new VedioAwardInfo(icon.sprite, "飞机x1", VedioAwardType.None)));
            TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        }
        // Any running shopFreeBuy timer is removed first, so repeated callbacks restart the
        // countdown and do not stack timers.
        TimerMgr.Instance.RemoveTimerItem(MergePanel.shopFreeBuy);
        // When the duration of 120 ends, the free flag is set again and the group is refreshed, so
        // ad entries switch back from gold.
        TimerMgr.Instance.AddTimerItem(MergePanel.shopFreeBuy, 120, () =>
        {
            MergePanel.isShopFree = true;
            _shopGroup.RefreshItem();
        });
    }
}
