/*
 * Runs a three-card reward draw for the current level. Enabling it fills or refreshes one CardItem
 * per drawn CardInfo, and disabling hides them. Cards call back into it when opened, which reveals
 * the dialog's return button and queues a particle for the currency won. A rewarded ad can open
 * every card at once; its result arrives in VedioCallBack, which is both handed to ShowAd and
 * registered for the OpenAllCard event while the group is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardGroup : MonoBehaviour {

    [Header("卡牌父节点")]
    public Transform groupTrans;

    [Header("卡片Item")]
    public GameObject itemGo;

    [Header("通关界面")]
    public SuccessDlg _successDlg;

    [HideInInspector]
    public bool isSelect;

    private List<CardItem> itemList;

    private bool isPoint;

    private void OnEnable()
    {
        CreateItem();
        _successDlg.SetRetunButtonActive(false);
        isSelect = false;
        isPoint = false;
        AdControl.Instance.eventDic.RegistEvent(EventCode.OpenAllCard, VedioCallBack);
    }

    private void OnDisable()
    {
        if (itemList != null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].gameObject.SetActive(false);
            }
        }

        AdControl.Instance.eventDic.RemoveEvent(EventCode.OpenAllCard, VedioCallBack);
    }

    void CreateItem()
    {
        int curCardSum;
        // Level numbers are shifted down by one, so CurLevel 3 requests index 2.
        List<CardInfo> list = DrawCardMgr.Instance.GetDrawCardData(DrawCardMgr.DrawCardType.ThreeCard, 
            SceneManager.Instance.CurLevel - 1, out curCardSum);

        if (itemList == null)
        {
            itemList = new List<CardItem>();
            for (int i = 0; i < list.Count; i++)
            {
                GameObject item = Object.Instantiate(itemGo, groupTrans);
                item.transform.localScale = Vector3.one;
                CardItem _item = item.GetComponent<CardItem>();
                _item._cardInfo = list[i];
                _item._cardGroup = this;
                _item.InitData();
                itemList.Add(_item);
                item.SetActive(true);
            }

        }
        else
        {
            // Reuses the items built on the first enable and indexes list by their count, so later
            // draws must return at least as many entries as the first one did.
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i]._cardInfo = list[i];
                itemList[i].InitData();
                itemList[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 开牌前
    /// </summary>
    public void BrforeOpenCard(CurrencyType type)
    {
        _successDlg.SetRetunButtonActive(true);
        _successDlg.AddParticleToHashSet(type);
    }

    public void Btn_OnOpenAllCardClick()
    {
        if (isPoint)
        {
            return;
        }
        // Set before the ad is shown so repeated taps cannot request a second ad; only a failed
        // result clears it.
        isPoint = true;
        AdControl.Instance.ShowAd(AdLocation.OpenAllCard, VedioCallBack);
    }

    void VedioCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                // OpenCard skips cards that are already open, so a card the player picked earlier
                // is not rewarded twice.
                itemList[i].OpenCard();
            }
            _successDlg.HideVedioButton();
            TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        }
        else
        {
            // A failed ad clears the guard so the button can be pressed again.
            isPoint = false;
        }
    }
}
