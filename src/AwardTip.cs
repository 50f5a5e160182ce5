/*
 * Fills a reward tip with the text, icon and type from a TurnTableAwardInfo passed through
 * NewUITip's parameter event. It subscribes while enabled and unsubscribes when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardTip : MonoBehaviour
{
    [Header("奖励名称")]
    public Text awardText = null;

    [Header("奖励icon")]
    public Image awardImage = null;

    private NewUITip _tip = null;

    private TurnTableAwardType awardType;

    private void Awake()
    {
        _tip = this.GetComponent<NewUITip>();
    }

    private void OnEnable()
    {
        this.GetComponent<DlgAction>().Show();

        _tip.onParamChange += SetTipInfo;
    }

    private void OnDisable()
    {
        _tip.onParamChange -= SetTipInfo;
    }

    private void SetTipInfo(Params.Params p)
    {
        // A null parameter leaves the previous text and icon in place.
        if (p != null)
        {
            TurnTableAwardInfo info = p.Getobject() as TurnTableAwardInfo;

            awardText.text = info.message;

            awardImage.sprite = info.icon;

            awardType = info.type;
        }
    }
}
