/*
 * Turns a drop target into a delete slot. Dropping a dragged plane clears its slot, records merge
 * data and ends the drag. It then refunds the plane's initial price in gold, with a smoke effect
 * and a gold animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropDelete : MonoBehaviour, IDropHandler
{
    [Header("合成Group")]
    public MergeGroup _mergeGroup;
    [Header("喷烟粒子")]
    public GameObject smokeEffectPrefab;
    int itemID;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public void OnDrop(PointerEventData eventData)
    {
        DragPlane _item = eventData.pointerDrag.GetComponent<DragPlane>();
        // The index is read before it is zeroed because the refund lookup below needs the original
        // index.
        itemID = _item.item.index;
        _item.item.index = 0;//种类设置为0颗
        _item.item.Refresh(false);//修改UI显示
        _mergeGroup.MergeDataRecord();
        // Clears MergeGroup's drag state and the ghost here, before the dragged plane's own
        // end-drag handling runs.
        _item.DestroyDragImage();
        _mergeGroup.SetDeleteButton(false);//关闭垃圾桶大小动画
        CreateSmaokeEffect();
        long delete_cost = PlaneMergeMgr.Instance.GetPlaneMergeInfo(itemID).initialPrice;//删除物品获得合成时的本价的100%
        CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, delete_cost);
        AirBoxMgr.Instance.UpdateCreateAirBox();//删除飞机，把高级空投箱ID强制更换掉
    }
    private void CreateSmaokeEffect()
    {
        GameObject effect = Instantiate(smokeEffectPrefab, this.transform);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.transform.localEulerAngles = Vector3.zero;
        effect.SetActive(true);
        UIEffectMgr.Instance.MainWindowGoldAnimation_Delete(EffectNode.MainWindow, CurrencyType.Gold);
    }
}
