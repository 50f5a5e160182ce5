/*
 * Drives the buy panel under the merge board. It shows the price and icon of the plane that
 * PlaneMergeMgr picks as the best buy, buys that plane with gold into a free slot, and animates
 * the trash-can button. OnEnable subscribes Refresh to currency changes and BuyPlane to the ad
 * fast-buy event, and OnDisable removes both, so the panel reacts to them only while it is
 * enabled. Two named timers gate rewards: freeLevelUp sets isFreeLevelUp after 30 s, and
 * shopFreeBuy sets the static isShopFree, which Update reads to show the free icon. A purchase
 * counter kept in PlayerPrefs decides when a paid purchase is replaced by a free level-up offer.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MergePanel : MonoBehaviour
{
    /// <summary>
    /// Timer names and PlayerPrefs keys; shopFreeBuy is public, so other code can refer to the same
    /// timer.
    /// </summary>
    static readonly string freeLevelUp = "freeLevelUp";
    public static readonly string shopFreeBuy = "shopFreeBuy";
    static readonly string Key_MergePlane_FastBuyTimes = "Key_MergePlane_FastBuyTimes";
    static readonly string Key_MergePlane_ShopVedioBuy = "Key_MergePlane_ShopVedioBuy";

    public MergeGroup _mergeGroup;
    [Header("购买金币数")]
    public Text buyText;
    [Header("垃圾桶")]
    public GameObject deleteImageGo;
    [Header("垃圾桶hui")]
    public GameObject greyDeleteImageGo;
    [Header("飞机图片")]
    public Image planeImage;
    [Header("免费图标")]
    public GameObject freeIconGo;
    [Header("提示手指")]
    public TrashFinger _trashFinger;
    [Header("加速图标")]
    public GameObject addEarningImage;
    long goldNum;
    /// <summary>
    /// A 1-based plane level filled in by Refresh. It indexes listIcons minus one, so level 1 uses
    /// the first icon.
    /// </summary>
    int curPlaneIndex = 1;
    Coroutine _deleteCorotine;
    bool isFreeLevelUp;
    /// <summary>
    /// Static, so its value is shared by every panel instance and survives OnDisable and OnEnable.
    /// </summary>
    public static bool isShopFree;

    private void OnEnable()
    {
        if (GuideMgr.Instance.GetGuideSate == GuideStep.Two_PlayGame)
        {
            UIMgr.Instance.ShowTip(UITipId.GuidanceTip, null);
            GuideMgr.Instance.SetGuideState(GuideStep.Three_FastBuy);
            GuideMgr.Instance.UpdateGuideEvent();
        }
        CurrencyMgr.Instance.OnCurrencyRefresh += Refresh;
        Refresh();
        DeleteButtonSet(false);
        AdvertiseMgr.Instance.OnFastBuyLevelUpEvent += BuyPlane;

        //设置冷却时间
        if (!TimerMgr.Instance.JudgeStateOfTimer(freeLevelUp))
        {
            // When JudgeStateOfTimer reports that the timer exists, only its callback is
            // registered again instead of a new 30 s timer being added.
            TimerMgr.Instance.AddTimerItem(freeLevelUp, 30, () => { isFreeLevelUp = true; });
        }
        else
        {
            TimerMgr.Instance.ReRigisterEvent(freeLevelUp, () => { isFreeLevelUp = true; });
        }

        if (!TimerMgr.Instance.JudgeStateOfTimer(shopFreeBuy))
        {
            // The first shop timer lasts 3 s. Its callback sets the PlayerPrefs flag, so every
            // later shop timer lasts 120 s.
            int _time = PlayerPrefs.GetInt(Key_MergePlane_ShopVedioBuy, 0) == 0 ? 3 : 120;
            TimerMgr.Instance.AddTimerItem(shopFreeBuy, _time, () => { isShopFree = true; PlayerPrefs.SetInt(Key_MergePlane_ShopVedioBuy, 1); });
        }
        else
        {
            TimerMgr.Instance.ReRigisterEvent(shopFreeBuy, () => { isShopFree = true; PlayerPrefs.SetInt(Key_MergePlane_ShopVedioBuy, 1); });
        }
        _trashFinger.gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        AdvertiseMgr.Instance.OnFastBuyLevelUpEvent -= BuyPlane;
        CurrencyMgr.Instance.OnCurrencyRefresh -= Refresh;
    }
    void Start()
    {
    }

    void Update()
    {

        // The free icon needs both the fired shop timer and a highest unlocked level of at least
        // 4.
        freeIconGo.SetActive(PlaneMergeMgr.Instance.GetMaxUnlockLevel >= 4 && isShopFree);
        // The earning icon spins only during sped-up earning; at other times its rotation is reset
        // to zero every frame.
        addEarningImage.GetComponent<TweenRotation>().enabled = EarningMgr.Instance.IsAddSpeedEarning();       
        if(!EarningMgr.Instance.IsAddSpeedEarning())
        {
            addEarningImage.transform.localEulerAngles = Vector3.zero;
        }
    }
    void Refresh()
    {
        //买哪个飞机
        goldNum = PlaneMergeMgr.Instance.BuyPlaneOptimalSolution(out curPlaneIndex);
        buyText.text = Common.ConvertIntToString(goldNum);
        planeImage.sprite = Launch.Instance._planeIconListConfig.listIcons[curPlaneIndex - 1];
    }

    public void Btn_OnBuyPlaneClick()
    {
        // When there is not enough gold, a tip is shown, and once the GoldAddSpeed guide stage is
        // finished the gold speed-up dialog opens.
        if (goldNum > CurrencyMgr.Instance.GetGold)
        {
            //金币不足
            UIEffectMgr.Instance.CreateShowTipText("金币不足!");

            MainWindow.Instance.JudgeGuideStageCondition(GuideStageType.GoldAddSpeed);
            if (GuideMgr.Instance.IsFinishGuideStage(GuideStageType.GoldAddSpeed))
            {
                UIMgr.Instance.ShowDlg(UIDlgId.AdditionalDlg);//金币加速
            }
        }
        else
        {
            if (!MergeMgr.Instance.IsFullVacancy())//未满
            {
                // Buy reports its result through the callback, and the purchase continues only on
                // success. After five or more counted buys, with the free level-up timer fired and
                // a highest level of at least 8, no plane is placed: a free level-up tip is shown,
                // the counter resets to 0 and the 30 s timer restarts. Otherwise the plane is
                // placed and the counter rises, for example from 4 to 5.
                ExpendMgr.Instance.Buy(CurrencyType.Gold, goldNum, (isSuccess) =>
                 {
                     if (isSuccess)
                     {
                         int _fastBuyTimes = PlayerPrefs.GetInt(Key_MergePlane_FastBuyTimes, 0);
                         if (_fastBuyTimes >= 5 && isFreeLevelUp && PlaneMergeMgr.Instance.GetMaxUnlockLevel >= 8)
                         {
                             UIMgr.Instance.ShowTip(UITipId.FreeLevelUpTip,Params.Factory.Create(curPlaneIndex));
                             _fastBuyTimes = 0;
                             isFreeLevelUp = false;
                             TimerMgr.Instance.RemoveTimerItem(freeLevelUp);
                             TimerMgr.Instance.AddTimerItem(freeLevelUp, 30, () => { isFreeLevelUp = true; });
                         }
                         else
                         {
                             BuyPlane(curPlaneIndex);
                             _fastBuyTimes++;
                         }
                         PlayerPrefs.SetInt(Key_MergePlane_FastBuyTimes, _fastBuyTimes);

                         if (GuideMgr.Instance.GetGuideSate == GuideStep.Three_FastBuy)
                         {
                             GuideMgr.Instance.SetGuideState(GuideStep.Four_FirstMerge);
                             GuideMgr.Instance.UpdateGuideEvent();
                         }
                     }
                 });
            }
            else
            {
                UIEffectMgr.Instance.CreateShowTipText("飞机坪已满!");
            }
        }
    }

    /// <summary>
    /// Also called by the ad fast-buy event. MergeMgr returns the slot number it used, and that
    /// slot is refreshed. Refresh then recomputes the price, because the best buy may change.
    /// </summary>
    public void BuyPlane(int buyIndex)
    {
        int itemIndex = 0;
        MergeMgr.Instance.AddPlane(buyIndex, out itemIndex, false);
        _mergeGroup.MergeItemRefresh(itemIndex);

        SoundSys.Instance.PlaySoundByType(SoundType.BuyPlane, 1f, 1f, 0f);
        TaskMgr.Instance.UpdateTaskDegreeData_Achievement(buyIndex);

        Refresh();
    }

    public void Btn_OnShopClick()
    {
        UIMgr.Instance.ShowDlg(UIDlgId.ShopDlg);
    }

    public void DeleteButtonSet(bool isShow = false)
    {
        // Any running trash animation is stopped first, so a show and a hide cannot overlap.
        if (_deleteCorotine != null)
        {
            StopCoroutine(_deleteCorotine);
            _deleteCorotine = null;
        }
        _deleteCorotine = StartCoroutine(DeleteButtonAni(isShow));
    }

    IEnumerator DeleteButtonAni(bool _isShow)
    {
        // The change waits one frame. Showing swaps the grey icon for the active one and then
        // scales up to 1.3; hiding scales back to 1 and swaps the icons only after 0.3 s.
        yield return null;
        if (_isShow)
        {
            greyDeleteImageGo.SetActive(!_isShow);
            deleteImageGo.SetActive(_isShow);
            deleteImageGo.transform.DOScale(1.3f, 0.3f);
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            deleteImageGo.transform.DOScale(1f, 0.3f);
            yield return new WaitForSeconds(0.3f);
            deleteImageGo.SetActive(_isShow);
            greyDeleteImageGo.SetActive(!_isShow);
        }
    }

    public void TrashFingerShow(bool isShow = false, Transform from = null)
    {
        // The from transform is read only when the finger is shown; the finger is then placed
        // between it and the trash icon.
        _trashFinger.gameObject.SetActive(isShow);
        if (isShow)
        {
            _trashFinger.SetPosition(from, deleteImageGo.transform);
        }
    }
}
