/*
 * Dialog shown through DlgAction on enable; its buttons either route to a destination or just hide
 * it.
 */
using UnityEngine;

public class AdditionalDlg : MonoBehaviour {

    public DlgAction _dlgAction;

    void OnEnable()
    {
        _dlgAction.Show();
    }

    void Start () {
	
	}

    void Update() {

    }

    public void Btn_OnGoToTypeClick(int id)
    {
        // The int button parameter is cast to GoToType.
        MainWindow.Instance.GoToGoldDlgWay((AdditionalMgr.GoToType)id);
        _dlgAction.Hide(false);
    }

    public void Btn_OnExitClick()
    {
        _dlgAction.Hide(false);
    }
	
}
