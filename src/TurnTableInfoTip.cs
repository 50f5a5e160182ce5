/*
 * Plays the dialog show animation when enabled; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnTableInfoTip : MonoBehaviour
{
    #region Unity Callback
    void OnEnable()
    {
        GetComponent<DlgAction>().Show();
    }

    void Start()
    {

    }

    void Update()
    {

    }
    #endregion
}
