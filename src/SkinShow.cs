/*
 * Follows an EventSystem drag of moveObject and keeps a page index among posList. Beginning a drag
 * records the start position and sets isDrag. Ending it clears isDrag and starts a timer. Update
 * then runs until curTimer times smooting reaches 1, and at that point it marks the movement as
 * stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SkinShow : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    [Header("灵敏度")]
    public float sensitivity;

    [Header("滑动速度")]
    public float smooting = 4f;

    [Header("两辆飞机之间的间距")]
    public float interal = 2f;

    [SerializeField]
    private Transform moveObject;

    [SerializeField]
    private List<Transform> posList;

    private int currentPlaneIndex;

    private bool isStopMove = true;
    private bool isDrag;
    private float curTimer;
    private Vector3 startDragPos;

    private void Update()
    {
        if (!isDrag && !isStopMove)
        {
            curTimer += Time.deltaTime;
            float t = curTimer * smooting;

            // With smooting at 4, this happens 0.25 seconds after release.
            if (t >= 1)
            {
                isStopMove = true;
            }
        }
    }

    public void PageTo(int index)
    {
        // Indices outside posList are ignored.
        if (index >= 0 && index < posList.Count)
        {
            SetPageIndex(index);
        }
    }

    public void SetPageIndex(int index)
    {
        if (currentPlaneIndex != index)
        {
            currentPlaneIndex = index;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float x = moveObject.localPosition.x;
        x += (x - startDragPos.x) * sensitivity;
        x = x < posList.Count * interal ? x : posList.Count * interal;
        x = x > 0 ? x : 0;

        isDrag = false;
        isStopMove = false;
        curTimer = 0;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;

        // Recorded so that OnEndDrag can measure how far moveObject moved during the drag.
        startDragPos = moveObject.localPosition;
    }
}
