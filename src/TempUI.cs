/*
 * Stage UI: its buttons hide the start or next-level panel, write the current level into the stage
 * label, and hand control to SceneManager or SceneControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempUI : MonoBehaviour
{
    public Text stageNum;
    public GameObject startGameUI;
    public GameObject enterNextUI;

    public static TempUI Instance;

    private void Awake()
    {
        // The last TempUI to run Awake is the one that other code reaches through Instance.
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame()
    {
        stageNum.text = "第"+SceneManager.Instance.CurLevel+"关";
        startGameUI.SetActive(false);
        SceneManager.Instance.StartPlayerGame();
    }

    public void ShowEnterNextBtn()
    {
        enterNextUI.SetActive(true);
    }

    public void EnterNextBtnClick()
    {
        // The label takes CurLevel as read before EnterNextLevel is called.
        stageNum.text = "第" + SceneManager.Instance.CurLevel + "关";
        SceneControl.Instance.EnterNextLevel();
        enterNextUI.SetActive(false);
    }
    
}
