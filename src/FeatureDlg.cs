/*
 * Shows the current plane level's name and description and turns each frame's touch input into
 * gesture state for the plane preview. OnEnable fills both texts from the merge config and enables
 * multitouch. Update raises MainWindow's rotate status while any finger is down. It also tracks
 * whether the last frame had one finger or two, so the baseline positions used by the one-finger
 * and two-finger handlers are reset when the finger count changes. OnDisable turns multitouch off
 * and clears the rotate status.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞机特征页面
/// </summary>
public class FeatureDlg : MonoBehaviour {

    [Header("等级名字")]
    public Text nameText;

    [Header("飞机介绍")]
    public Text mesText;

    /// <summary>
    /// These are baseline screen positions. The two-finger pair is captured when the gesture
    /// switches from one finger, and the single one when a touch begins or two fingers drop to one.
    /// </summary>
    private Vector2 oldPosition1, oldPosition2, lastSingleTouchPosition;
    private bool m_IsSingleFinger;

    private void OnEnable()
    {
        Input.multiTouchEnabled = true;
        int level = PlaneMergeMgr.Instance.GetCurPlaneLevel;
        // With level 3 this reads "Lv.3", then three spaces, then the configured name.
        nameText.text = "Lv."+ level + "   " + Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(level).name;
        mesText.text = "　　" + Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(level).desc;
    }

    private void OnDisable()
    {
        Input.multiTouchEnabled = false;
        MainWindow.Instance.SetRotateStatue(false);
    }

    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update () {

        //检测操作，无键触控：不转动飞机。双指：控制放大缩小。单指：控制旋转
        if (Input.touchCount == 0)
        {
            MainWindow.Instance.SetRotateStatue(false);
            return;
        }

        MainWindow.Instance.SetRotateStatue(true);
        if (Input.touchCount==1)
        {
            // Resetting when the previous frame had two fingers keeps a jump from the remaining
            // finger's old position from counting as a drag.
            if(Input.GetTouch(0).phase == TouchPhase.Began || !m_IsSingleFinger)
            {
                lastSingleTouchPosition = Input.GetTouch(0).position;
            }
            
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                RotateYouBody(Input.GetTouch(0).position);
            }

            m_IsSingleFinger = true;
        }
        else
        {
            if (m_IsSingleFinger)
            {
                oldPosition1 = Input.GetTouch(0).position;
                oldPosition2 = Input.GetTouch(1).position;
            }

            if(Input.GetTouch(0).phase == TouchPhase.Moved|| Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                MoveYouBody();
            }

            m_IsSingleFinger = false;

        }
    }

    public void Btn_OnReturnMainWindowClick()
    {
        MainWindow.Instance.RevertMainAnimation();
        gameObject.GetComponent<NewUIDlg>().Hide();
    }

    //放大缩小飞机
    private void MoveYouBody()
    {
        //这一帧的两个手指的位置
        Vector2 touch1 = Input.GetTouch(0).position;
        Vector2 touch2 = Input.GetTouch(1).position;

        //这两根手指，前一帧的距离
        float zoom = Vector3.Distance(touch1, touch2);
        float zoom2 = Vector3.Distance(oldPosition1, oldPosition2);

        //distance小于0，说明两手指在靠近缩小；distance大于0，说明拉大。
        float distance = zoom - zoom2;
    }

    //旋转飞机
    private void RotateYouBody(Vector3 scenePos)
    {
        //二维屏幕点－>三维世界点
        Vector3 Uppoint = Camera.main.ScreenToWorldPoint(new Vector3(lastSingleTouchPosition.x, lastSingleTouchPosition.y, -1));
        Vector3 worldTouch = Camera.main.ScreenToWorldPoint(new Vector3(scenePos.x, scenePos.y, -1));
        //求距离
        float distance = Vector3.Distance(Uppoint, worldTouch);
    }
}
