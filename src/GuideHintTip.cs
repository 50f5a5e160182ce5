/*
 * Shows a hint dialog for one guide stage and reports that stage when the player confirms. The
 * sibling NewUITip's parameter is cast to a GuideStageType, which picks the pair of hint lines.
 * The confirm button reports the stored stage to GuideMgr, opens the task options for two of the
 * stages, then hides the dialog. DlgAction and NewUITip are fetched in Awake, so both must be on
 * the same GameObject before OnEnable calls Show and subscribes.
 */
using Params;
using UnityEngine;
using UnityEngine.UI;

public class GuideHintTip : MonoBehaviour
{
    private GuideStageType _type = GuideStageType.None;

    public Text PrimaryHintText;
    public Text SecondaryHintText;
    private DlgAction _dlgAction;
    private NewUITip _tip;

    private void Awake()
    {
        _dlgAction = GetComponent<DlgAction>();
        _tip = GetComponent<NewUITip>();
    }

    private void OnEnable()
    {
        _dlgAction.Show();
        // Subscribing here and unsubscribing in OnDisable means a disabled tip gets no parameters,
        // and re-enabling never adds a second handler.
        _tip.onParamChange += SetParam;
    }

    private void OnDisable()
    {
        _tip.onParamChange -= SetParam;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void SetParam(Params.Params mParam)
    {
        // _type stays None until a parameter arrives; a value with no case below leaves the old
        // texts but is still stored and reported on confirm.
        _type = (GuideStageType) mParam.GetInt();
        switch (_type)
        {
            case GuideStageType.FirstFinishTask:
                PrimaryHintText.text = "恭喜您完成了任务!";
                SecondaryHintText.text = "快去领取钻石奖励吧!";
                break;
            case GuideStageType.TimeProp:
                PrimaryHintText.text = "刚刚获得的钻石还能兑换金币!";
                SecondaryHintText.text = "快来时间道具商店看看吧!";
                break;
            case GuideStageType.HightPlaneTest:
                PrimaryHintText.text = "闯关失败了不用气馁!";
                SecondaryHintText.text = "高级试用能助您一臂之力!";
                break;
            case GuideStageType.FirstShopBuy:
                PrimaryHintText.text = "商店免费赠送飞机!";
                SecondaryHintText.text = "走过路过，千万不要错过哟!";
                break;
            case GuideStageType.GoldAddSpeed:
                PrimaryHintText.text = "当金币不足时,";
                SecondaryHintText.text = "快来了解一下金币加速功能吧!";
                break;
        }
    }

    public void Btn_OnSureClick()
    {
        // Invoking a delegate that has no subscribers would throw, hence the null check.
        if (GuideMgr.Instance.OnStageGuideEvent != null)
        {
            GuideMgr.Instance.OnStageGuideEvent(_type);
        }

        //切换窗口
        if (_type == GuideStageType.FirstFinishTask || _type == GuideStageType.TimeProp)
        {
            MainWindow.Instance.OpenTaskOptions();
        }

        // Hide runs after the event and the window switch, so both see the stage before the dialog
        // closes.
        _dlgAction.Hide();
    }
}
