using UnityEngine;

public class ShopDlg : MonoBehaviour
{
    public DlgAction dlgAction;

    void OnEnable()
    {
        dlgAction.Show();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Closing the shop may trigger the first-task guide step.
    /// </summary>
    public void Btn_OnHideDlg()
    {
        dlgAction.Hide(false);
        MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
    }
}
