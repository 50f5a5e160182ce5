/*
 * Fills an award popup from its NewUITip parameters. On the claim button it plays the currency
 * animation for the stored award type, hides the dialog and asks MainWindow to check the
 * first-finished-task guide condition.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹窗提示
/// </summary>
public class VedioHintTip : MonoBehaviour {
    [Header("奖励名称")]
    public Text awardText;
    [Header("奖励icon")]
    public Image awardImage;
    private NewUITip _tip;
    private VedioAwardType _type;
    void Awake ()
    {
        _tip = GetComponent<NewUITip>();
    }

    private void OnEnable()
    {

        GetComponent<DlgAction>().Show();
        // SetTipInfo runs on each parameter change while the popup is enabled, and is unsubscribed
        // in OnDisable.
        _tip.onParamChange += SetTipInfo;
    }

    private void OnDisable()
    {

        _tip.onParamChange -= SetTipInfo;
    }

    void SetTipInfo(Params.Params p)
    {
        // Null parameters leave the previous text, icon and award type in place.
        if (p == null) return;
        VedioAwardInfo info = p.Getobject() as VedioAwardInfo;
        awardText.text = info.describe;
        awardImage.sprite = info.icon;
        _type = info.type;

    }

    public void Btn_OnGetAwardClick()
    {
        switch (_type)
        {
            // None and unlisted types skip the animation but still hide the dialog.
            case VedioAwardType.None:
                break;
            case VedioAwardType.Jewel:
                UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Jewel);
                break;
            case VedioAwardType.Gold:
                UIEffectMgr.Instance.MainWindowGoldAnimation(EffectNode.MainWindow, CurrencyType.Gold);
                break;
            default:
                break;
        }
        GetComponent<DlgAction>().Hide(false);
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }


}
