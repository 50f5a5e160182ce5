/*
 * Sets a TweenPosition's start and end points over two world-space transforms. Each point is
 * converted to the UI canvas's centre-origin coordinates and then shifted by a fixed offset.
 */
using DG.Tweening;
using UnityEngine;

public class TrashFinger : MonoBehaviour
{
    private TweenPosition _tweenPosition;

    private Canvas canvas;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        // Both references are fetched in OnEnable, so SetPosition only works after the object has
        // been enabled.
        _tweenPosition = GetComponent<TweenPosition>();
        canvas = UIMgr.Instance.GetComponent<Canvas>();
    }

    public void SetPosition(Transform _fromTrans, Transform _toTrans)
    {
        _tweenPosition.from = WorldToScreen(_fromTrans) + new Vector3(50, -50, 0);
        _tweenPosition.to = WorldToScreen(_toTrans) + new Vector3(50, -50, 0);
    }

    #region 世界坐标  转 屏幕坐标 算法
    /// <summary>
    /// 世界坐标转UGUI屏幕坐标(用于TWEEN缓动接口)
    /// </summary>
    private Vector3 WorldToScreen(Transform trans)                                                 //算法为       世界坐标转视口坐标/视口坐标转UGUI屏幕坐标
    {
        RectTransform rt = canvas.GetComponent<RectTransform>();
        Vector2 viewportPos = canvas.worldCamera.WorldToViewportPoint(trans.position);

        // For example, viewport (0.5, 0.5) on a 1920x1080 canvas gives (0, 0), the centre, and (1,
        // 1) gives (960, 540).
        return new Vector2(viewportPos.x * rt.sizeDelta.x - rt.sizeDelta.x * 0.5f, viewportPos.y * rt.sizeDelta.y - rt.sizeDelta.y * 0.5f);
    }
    #endregion
}
