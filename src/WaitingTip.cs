/*
 * Hides itself through NewUITip after 3 seconds, or earlier when AdvertiseMgr raises
 * OnWaitingTipHideEvent. Its spinner child appears only after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 等待提示
/// </summary>
public class WaitingTip : MonoBehaviour
{
    public GameObject waitCirleGo;
    private float curTime;
    private float totalTime = 3f;

    void OnEnable()
    {
        // The spinner starts hidden, so a wait shorter than half a second shows nothing.
        waitCirleGo.SetActive(false);
        curTime = 0;
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler per showing,
        // and curTime is reset so that each showing gets a fresh 3 seconds.
        AdvertiseMgr.Instance.OnWaitingTipHideEvent           +=    HideSelf;
        StartCoroutine(ShowImage());
    }
    void OnDisable()
    {
        AdvertiseMgr.Instance.OnWaitingTipHideEvent -= HideSelf;
    }

    IEnumerator ShowImage()
    {
        yield return new WaitForSeconds(0.5f);
        waitCirleGo.SetActive(true);
    }
    void Update()
    {
        curTime += Time.deltaTime;
        if (curTime >=totalTime)
        {
            HideSelf();
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void HideSelf()
    {
        GetComponent<NewUITip>().Hide();
    }
}
