/*
 * Builds a dialog of three entries, each selling gold worth a span of the current per-second plane
 * earning for a fixed jewel price. Start creates the entries once, and each OnEnable rereads the
 * earning rate and recomputes every entry. On first activation Unity runs OnEnable before Start,
 * so that first Refresh returns early and CreatePropItem fills the data with the rate already
 * read.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TimePropDlg : MonoBehaviour {
    [Header("时间道具itemGroup")]
    public Transform itemGroup;
    [Header("道具item")]
    public GameObject itemPrefab;
    [Header("图片列表")]
    public List<Sprite> iconList;

    private List<TimePropItem> itemList;
    /// <summary>
    /// Gold earned per second across all planes, read once per enable and used for every entry's
    /// gold amount.
    /// </summary>
    private long perSecondEarning;

    private void OnEnable() {
        perSecondEarning = PlaneMergeMgr.Instance.TotalGoldEarning();
        GetComponent<DlgAction>().Show();
        Refresh();
    }

    private void Start() {
        CreatePropItem();
    }

    //创建道具条目
    private void CreatePropItem() {
        itemList = new List<TimePropItem>();
        // Entry i gets enum value i + 1 and sprite i, so iconList must hold at least three sprites
        // in matching order.
        for (int i = 0; i < 3; i++) {
            GameObject item = Instantiate(itemPrefab, itemGroup);
            item.transform.localScale = Vector3.one;
            item.transform.localEulerAngles = Vector3.zero;
            TimePropItem _item = item.GetComponent<TimePropItem>();
            _item.propType = (TimePropType)(i + 1);
            _item.icon.sprite = iconList[i];
            _item.icon.SetNativeSize();
            SetItemData(_item);
            itemList.Add(_item);
            item.SetActive(true);
        }
    }

    //设置条目数据
    private void SetItemData(TimePropItem _item) {
        switch (_item.propType) {
            case TimePropType.None:
                break;
            //飞机收益4小时
            case TimePropType.FourHourEarning:
                _item.jewelNum = 55;
                // Four hours is 14400 seconds, so an earning of 10 per second gives 144000 gold;
                // the long suffixes keep the product in long.
                _item.goldNum = perSecondEarning * 4L * 60L * 60L;
                _item.messageText_1.text = "4小时飞机收益";
                _item.messageText_2.text = "立即获得4小时飞机收益!";
                break;
            //飞机收益1天
            case TimePropType.OnDayEarning:
                _item.jewelNum = 255;
                _item.goldNum = perSecondEarning * 24L* 60L * 60L;
                _item.messageText_1.text = "1天飞机收益";
                _item.messageText_2.text = "立即获得1天飞机收益!";
                break;
            //飞机收益2天
            case TimePropType.TwoDayEarning:
                _item.jewelNum = 430;
                _item.goldNum = perSecondEarning * 2L * 24L * 60L * 60L;
                _item.messageText_1.text = "2天飞机收益";
                _item.messageText_2.text = "立即获得2天飞机收益!";
                break;
            default:
                break;
        }
        _item.Refresh();
    }

    private void Refresh() {
        // Still null until Start has run, which is the case on the first OnEnable.
        if (itemList == null) {
            return;
        }
        for (int i = 0; i < itemList.Count; i++) {
            SetItemData(itemList[i]);
        }
    }
}
