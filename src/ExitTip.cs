using UnityEngine;

//退出游戏提示框
public class ExitTip : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<DlgAction>().Show();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Btn_OnSureClick()
    {
        // Application.Quit does nothing in the editor, so the dialog is hidden afterwards there.
        Application.Quit();
        GetComponent<DlgAction>().Hide(false);
    }
}
