/*
 * Plays a supply box's arrival and opening as timed UI animations using DOTween. On enable it
 * reads the box type from AirBoxMgr, picks the box's sprite, and starts two coroutines at once.
 * One moves the box down 55 units with a trail image, squashes it and scales it back. The other
 * counts to 3 seconds, plays a squash idle once after 1.5 seconds, then starts the open animation.
 * The open animation shakes and flattens the box, then calls _mergeItem.OpenPlaneBox, so
 * _mergeItem must be set in code first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 飞机箱子
/// </summary>
public class PlaneBox : MonoBehaviour
{
    [System.NonSerialized]
    public MergeItem _mergeItem;
    [Header("透明拖尾图片")]
    public Image lucencyImage;
    [Header("空投箱图标")]
    public Sprite[] airBoxSprites;
    [Header("粒子特效")]
    public GameObject vedioEffectPre;

    /// <summary>
    /// 箱子打开倒计时
    /// </summary>
    private float totalTime = 3;
    /// <summary>
    /// 当前倒计时的时间
    /// </summary>
    private float curTime;
    /// <summary>
    /// 是否播放待机动画
    /// </summary>
    private bool isPlayIdle;
    /// <summary>
    /// 空投箱类型
    /// </summary>
    private AirBoxType boxType;

    private void OnEnable()
    {
        // None keeps the prefab's own sprite; every other type indexes airBoxSprites at its enum
        // value minus one, so the array needs one entry per non-default type in enum order.
        boxType = AirBoxMgr.Instance.GetAirBoxType;
        if (boxType != AirBoxType.None)
        {
            GetComponent<Image>().sprite = airBoxSprites[(int)boxType - 1];
        }
        // Both coroutines start on the same frame, so the 3-second countdown includes the
        // 0.35-second landing; the idle squash at 1.5 seconds therefore always begins after
        // landing has ended.
        StartCoroutine(PlaneBoxFallingDown());
        StartCoroutine(StartWaitPlay());
    }

    private IEnumerator StartWaitPlay()
    {
        curTime = 0;
        while (curTime < totalTime)
        {
            // This uses scaled Time.deltaTime, so a changed Time.timeScale stretches or shortens
            // the wait before opening.
            curTime += Time.deltaTime;

            yield return null;

            // The check runs after the yield, so the idle animation starts on the first frame past
            // 1.5 seconds, and isPlayIdle keeps it to a single play.
            if (curTime > 1.5f && !isPlayIdle)
            {
                PlaneBoxIdleAni();
            }
        }
        OpenPlaneBoxActive();
    }

    void Update()
    {

    }

    /// <summary>
    /// 飞机箱子降落时
    /// </summary>
    private IEnumerator PlaneBoxFallingDown()
    {
        lucencyImage.gameObject.SetActive(true);
        // The move lasts 0.15 seconds and the squash 0.1, so the 0.25-second wait below ends as
        // the squash finishes; then the trail hides and the scale returns to one over 0.1 seconds.
        DOTween.Sequence()
            .Append(GetComponent<RectTransform>().DOLocalMove(Vector3.down * 55, 0.15f, false))
            .Append(GetComponent<RectTransform>().DOScale(new Vector3(1.25f, 0.25f, 1), 0.1f));
        yield return new WaitForSeconds(0.25f);
        lucencyImage.gameObject.SetActive(false);
        GetComponent<RectTransform>().DOScale(Vector3.one, 0.1f);
        yield return new WaitForSeconds(0.1f);
        if (boxType == AirBoxType.VedioBuyBox)
        {
            // The effect is made a child at the box's local origin, with unit scale and no
            // rotation, so it stays on the box and moves with it.
            GameObject vedioEffect = Instantiate(vedioEffectPre, transform);
            vedioEffect.transform.localScale = Vector3.one;
            vedioEffect.transform.localEulerAngles = Vector3.zero;
            vedioEffect.transform.localPosition = Vector3.zero;
            vedioEffect.SetActive(true);
        }
    }

    /// <summary>
    /// 飞机箱子待机动画
    /// </summary>
    public void PlaneBoxIdleAni()
    {
        isPlayIdle = true;
        DOTween.Sequence()
            .Append(GetComponent<RectTransform>().DOScale(new Vector3(1.25f, 0.6f, 1), 0.1f))
            .Append(GetComponent<RectTransform>().DOScale(Vector3.one, 0.1f))
            .Append(GetComponent<RectTransform>().DOScale(new Vector3(1.25f, 0.6f, 1), 0.1f))
            .Append(GetComponent<RectTransform>().DOScale(Vector3.one, 0.1f));
    }

    public void OpenPlaneBoxActive()
    {
        StartCoroutine(OpenPlaneBoxAni());
    }

    /// <summary>
    /// 打开飞机箱子
    /// </summary>
    private IEnumerator OpenPlaneBoxAni()
    {
        yield return null;
        // The box swings three times between -30 and 10 degrees on z, returns to zero and then
        // flattens. Eight steps of 0.05 seconds take 0.4 seconds, which fits inside the 0.6-second
        // wait before the merge item is told to open.
        DOTween.Sequence()
            .Append(transform.DORotate(Vector3.back * 30, 0.05f))
            .Append(transform.DORotate(Vector3.forward * 10, 0.05f))
            .Append(transform.DORotate(Vector3.back * 30, 0.05f))
            .Append(transform.DORotate(Vector3.forward * 10, 0.05f))
            .Append(transform.DORotate(Vector3.back * 30, 0.05f))
            .Append(transform.DORotate(Vector3.forward * 10, 0.05f))
            .Append(transform.DORotate(Vector3.zero, 0.05f))
            .Append(transform.DOScale(new Vector3(0.7f, 0, 0), 0.05f));
        yield return new WaitForSeconds(0.6f);
        _mergeItem.OpenPlaneBox();
    }
}
