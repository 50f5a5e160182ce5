/*
 * Drop target for dragged planes: it reads the dropped DragPlane's item index, removes the drag
 * image, then has ShowStand and PlaneMergeMgr switch to that plane.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FeatureDrop : MonoBehaviour,IDropHandler
{
	private int itemID;

    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnDrop(PointerEventData eventData)
    {
        DragPlane drag = eventData.pointerDrag.GetComponent<DragPlane>();
        itemID = drag.item.index;
        drag.DestroyDragImage();
        ShowStand.Instance.ReplacePlaneMode(itemID, false);
        PlaneMergeMgr.Instance.SwitchPlane(itemID);
    }
}
