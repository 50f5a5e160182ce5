/*
 * Builds a grid of plane shop items once, with one item per plane reported by PlaneMergeMgr. It
 * sizes the container for three columns and positions it according to the highest unlocked level.
 * It tracks the item whose plane is bought by video, and keeps that item's event registered only
 * while the group is enabled. On the first enable the list is still null, so OnEnable skips
 * registration and CreateItem registers the event itself after Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopGroup : MonoBehaviour
{
    public GameObject _planeItemGo;
    List<PlaneItem> _itemList;
    bool isCreate = false;

    [HideInInspector]
    public int vedioItemID = 0;

    void OnEnable()
    {
        ResertGroupPos();
        if (_itemList != null)
        {
            _itemList[vedioItemID].RegistEvent();
        }
    }

    private void OnDisable()
    {
        if (_itemList != null)
        {
            _itemList[vedioItemID].RemoveEvent();
        }
    }

    // Use this for initialization
    void Start()
    {
        CreateItem();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void CreateItem()
    {
        if (isCreate)
        {
            return;
        }
        if (_itemList == null)
        {
            _itemList = new List<PlaneItem>();
        }
        else
        {
            _itemList.Clear();
        }
        for (int i = 0; i < PlaneMergeMgr.Instance.GetPlaneNumber(); i++)
        {
            GameObject go = GameObject.Instantiate(_planeItemGo, this.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;
            PlaneItem planeItem = go.GetComponent<PlaneItem>();
            planeItem.index = PlaneMergeMgr.Instance.GetPlaneMergeInfo(i + 1).level;
            planeItem._shopGroup = this;
            planeItem.Refresh();

            if (PlaneMergeMgr.Instance.GetBuyPlaneType(planeItem.index) == BuyPlaneType.Vedio)
            {
                vedioItemID = i;
            }
            _itemList.Add(planeItem);
            go.SetActive(true);
        }
        // Height is one 283-unit row per three items plus one extra row. For example, 7 items give
        // 7/3+1 = 3 rows, or 849 units.
        this.GetComponent<RectTransform>().sizeDelta = new Vector2(600, (_itemList.Count / 3 + 1) * 283);
        isCreate = true;
        _itemList[vedioItemID].RegistEvent();
        ResertGroupPos();
    }

    void ResertGroupPos()
    {
        if (_itemList == null || _itemList.Count == 0)
        {
            return;
        }
        int maxUnlockLevel = PlaneMergeMgr.Instance.GetMaxUnlockLevel;
        if (maxUnlockLevel < 8)
        {
            // Below level 8 the grid is centred vertically. For example, 7 items give -(3*283)/2 =
            // -424.
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, -((_itemList.Count / 3 + 1) * 283) / 2);
        }
        else
        {
            // Integer division is applied to the negated count. For example, 12 items at level 10
            // give (-6 + 2) * 283 / 3 = -377.
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, ((-_itemList.Count / 2 + maxUnlockLevel - 8) * 283) / 3);
        }
        RefreshItem();
    }

    public void RefreshItem()
    {
        if (_itemList == null)
        {
            return;
        }
        for (int i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].Refresh();

            // When several items are bought by video, the last one in the loop sets vedioItemID.
            if (PlaneMergeMgr.Instance.GetBuyPlaneType(_itemList[i].index) == BuyPlaneType.Vedio)
            {
                vedioItemID = i;
            }
        }
    }
}
