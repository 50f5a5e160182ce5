/*
 * A button advances to the next level and then refreshes the play window.
 */
using UnityEngine.UI;
using UnityEngine;

public class PassDlg : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	public void Btn_OnNextLevelClick()
	{
		SceneControl.Instance.EnterNextLevel();
		PlayWindow.Instance.Refresh();
	}

}
