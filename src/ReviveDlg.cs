/*
 * Shows a revive countdown with the player's gold and jewels, counting reviveTime seconds down
 * with a number, a sprite and a shrinking ring. When time runs out or Next is pressed, the dialog
 * closes and the game over effect plays. The revive button pauses the countdown and requests an
 * ad; VedioCallBack, registered on enable, revives the player, updates a daily task and closes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveDlg : MonoBehaviour
{
    [Header("金币数量显示")]
    public Text goldText;
    [Header("钻石数量显示")]
    public Text jewelText;
    [Header("倒计时显示")]
    public Text countText;
    [Header("圈圈")]
    public Image reviveImage;
    [Header("倒计时图片")]
    public Image countImage;
    public Sprite[] countSprites;

    /// <summary>
    /// Seconds since the dialog opened.
    /// </summary>
    private float curTime;
    private bool isWatchingVedio;
    public float reviveTime = 3.2f;

    private void OnEnable()
    {
        curTime = 0;
        isWatchingVedio = false;
        goldText.text = Common.ConvertIntToString(CurrencyMgr.Instance.GetGold);
        jewelText.text = Common.ConvertIntToString(CurrencyMgr.Instance.GetJewel);
        // Registered only while open, so a Revive event reaches this dialog only while it is
        // showing.
        AdControl.Instance.eventDic.RegistEvent(EventCode.Revive, VedioCallBack);
    }

    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(EventCode.Revive, VedioCallBack);
    }

    void Start()
    {

    }

    void Update()
    {
        // The countdown waits while the revive video plays, so the video's answer decides.
        if (isWatchingVedio)
        {
            return;
        }
        if (curTime <= reviveTime)
        {
            curTime += Time.deltaTime;
            // With reviveTime 3.2 and curTime 1.0, 2.2 remains: the text shows "3", sprite 2 is
            // used and the ring is about 0.69 full. At the start the index is 3, so countSprites
            // needs at least four entries.
            countText.text = ((int)(reviveTime - curTime) + 1).ToString();
            countImage.sprite = countSprites[(int)(reviveTime - curTime)];
            reviveImage.fillAmount = (reviveTime - curTime) / reviveTime;
        }
        else
        {
            // Closing first keeps Update from calling the game over effect again.
            gameObject.SetActive(false);
            SceneControl.Instance.GameOverEffect();
        }
    }

    public void Btn_OnReviveClick()
    {
        Debugger.LogError("复活按钮.........");
        isWatchingVedio = true;
        AdControl.Instance.ShowAd(AdLocation.Revive, VedioCallBack);
        UIMgr.Instance.ShowTip(UITipId.WaitingTip, null);
    }

    private void VedioCallBack(bool isSuccess)
    {
        // Closing here also unregisters the callback through OnDisable.
        SceneControl.Instance.Revive();
        TaskMgr.Instance.UpdateTaskDegreeData_Day(1);
        gameObject.SetActive(false);
    }

    public void Btn_OnNextClick()
    {
        gameObject.SetActive(false);
        SceneControl.Instance.GameOverEffect();
    }
}
