/*
 * Runs a card-draw panel. Each enable resets the draw count, works out the top jewel reward from
 * the current level, fetches card data and refreshes any existing items; Start builds the items
 * once. Opening a card spends one box key through a purchase callback, grants that card's reward
 * and plays a key animation. After the animation wait, the close and ad buttons show when keys run
 * out. The ad reward callback is registered in OnEnable and removed in OnDisable; it grants three
 * keys and re-runs InitData.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LuckDrawDlg : MonoBehaviour
{
    [Header("item父节点")]public Transform groupTrans;
    [Header("item预制")]public GameObject itemGo;
    [Header("最高奖励")]public Text higestJewelNumText;
    [Header("钥匙列表")]public Image[] keyImages;
    [Header("广告按钮")]public Button vedioBtn;
    [Header("关闭按钮")]public GameObject closeBtnGo;

    [HideInInspector]public bool isPointDown = false;

    private List<DrawItem> itemList;
    private bool isCreate = false;
    private int inputTimes = 0;
    private DlgAction dlgAction;
    private List<CardInfo> infoList;
    private HashSet<CurrencyType> typeHashSet;
    private int highID;
    [HideInInspector]public long keyNumber = 3;

    private void Awake()
    {
        dlgAction = GetComponent<DlgAction>();
    }
    private void OnEnable()
    {
        inputTimes = 0;
        typeHashSet = new HashSet<CurrencyType>();

        int jewelNum = SceneManager.Instance.CurLevel - 1;
        // Rounds down to a multiple of 5, with 5 as the floor: CurLevel 18 gives 17, then 15;
        // CurLevel 3 gives 2, then 0, then 5.
        jewelNum = Mathf.Max(5, jewelNum - jewelNum % 5);//获取最大的奖励
        InitData();
        higestJewelNumText.text = "x" + jewelNum;
        // highID receives the draw index of the highest card, which OpenCard compares against
        // inputTimes.
        infoList = DrawCardMgr.Instance.GetDrawCardData(DrawCardMgr.DrawCardType.NineCard, jewelNum, out highID);
        // On the first enable, itemList is still null, because Start, which creates the items,
        // runs after OnEnable.
        if (itemList != null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].InitData();
            }
        }
        //广告回调
        AdControl.Instance.eventDic.RegistEvent(EventCode.DrawCard, VedioCallBack);
        dlgAction.Show();
        StatisticsData.Instance.SendData(StatisticsID.EnterLuckTable);
    }
    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.DrawCard, VedioCallBack);
    }
    private void InitData()
    {
        vedioBtn.gameObject.SetActive(false);
        closeBtnGo.SetActive(false);
        for (int i = 0; i < keyImages.Length; i++)
        {
            keyImages[i].fillAmount = 1;
            keyImages[i].GetComponent<Animator>().enabled = false;
            // Alpha starts at 0 so that InitKeyImage can fade each key in.
            keyImages[i].color = new Color(1f, 1f, 1f, 0f);
        }
        keyNumber = CurrencyMgr.Instance.GetBoxKey;
        StartCoroutine(InitKeyImage());
    }
    void Start()
    {
        CreateItemData();
    }
    private void CreateItemData()
    {
        // Items are built once; later enables only call InitData on the existing items.
        if (isCreate) return;
        itemList = new List<DrawItem>();
        for (int i = 0; i < infoList.Count; i++)
        {
            var go = Instantiate(itemGo, groupTrans);
            var item = go.GetComponent<DrawItem>();
            item.itemId = i;
            item.luckDrawDlg = this;
            item.InitData();
            itemList.Add(item);
            go.SetActive(true);
        }
        isCreate = true;
    }
    public bool OpenCard(out long jewelNum)
    {
        // Rewards go out in infoList order, whichever item is clicked, because inputTimes indexes
        // the next entry. The result is computed before the purchase callback runs.
        bool isHighest = inputTimes == highID;
        jewelNum = infoList[inputTimes].number;
        ExpendMgr.Instance.Buy(CurrencyType.BoxKey, 1, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                typeHashSet.Add(infoList[inputTimes].currencyType);
                CurrencyMgr.Instance.AddCurrency(infoList[inputTimes].currencyType, infoList[inputTimes].number);
                // The counters advance only after a successful purchase.
                inputTimes++;
                // keyNumber drops before indexing, so it points at the last lit key: with 3 keys,
                // the first purchase animates keyImages[2].
                keyNumber--;
                var animator = keyImages[keyNumber].GetComponent<Animator>();
                animator.enabled = true;
                animator.Play(0);
                StartCoroutine(ShowVedioButton(animator.GetCurrentAnimatorClipInfo(0).Length));
                if (isHighest)
                {
                    StatisticsData.Instance.SendDataLuck(StatisticsID.LuckTableHighestTimes, inputTimes);
                }
            }
            else
            {
                UIEffectMgr.Instance.CreateShowTipText("钥匙不足!");
            }
        });
        return isHighest;
    }
    private IEnumerator ShowVedioButton(float timer)
    {
        yield return new WaitForSeconds(timer);
        // The ad button also needs fewer than nine cards opened.
        if (keyNumber<=0)
        {
            closeBtnGo.SetActive(true);
            if (inputTimes < 9)
                vedioBtn.gameObject.SetActive(true);
        }
    }
    public void Btn_OnExitClick()
    {
        dlgAction.Hide(false);
        MainWindow.Instance.KeyContainerControl();
        // Because typeHashSet is a set, each currency animation plays at most once, however many
        // cards gave that type.
        foreach (var item in typeHashSet)
        {
            if(item == CurrencyType.BoxKey)
                UIEffectMgr.Instance.MainWindowKeyAnimation(EffectNode.MainWindow, item);
            if(item == CurrencyType.Jewel)
                UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, item);
        }
    }
    public void Btn_OnVedioGetKeyClick()
    {
        AdControl.Instance.ShowAd(AdLocation.DrawCard, VedioCallBack);
    }
    private void VedioCallBack(bool isSuccess)
    {
        if (!isSuccess)
            return;
        CurrencyMgr.Instance.AddCurrency(CurrencyType.BoxKey, 3);
        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        // InitData re-reads the key count from CurrencyMgr, hides both buttons again and replays
        // the key fade-in.
        InitData();
    }
    IEnumerator InitKeyImage()
    {
        // Keys appear one after another, 0.3s apart; each fades to white while its parent scales
        // to 1.2 and back over two 0.15s steps.
        for (int i = 0; i < keyImages.Length; i++)
        {
            keyImages[i].DOColor(Color.white, 0.3f);
            Sequence sq = DOTween.Sequence();
            sq.Append(keyImages[i].transform.parent.DOScale(1.2f, 0.15f));
            sq.Append(keyImages[i].transform.parent.DOScale(1f, 0.15f));
            yield return new WaitForSeconds(0.3f);
        }
    }
}
