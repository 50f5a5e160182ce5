/*
 * Slides an options panel between startPos (closed) and endPos (open) while a black background
 * fades between alpha 0 and endAlpha. _state is Start when closed, Moving during a slide and End
 * when open. Every button handler ignores clicks while Moving. The toggle button opens from Start
 * and closes otherwise. Each of the other buttons opens its dialog through UIMgr and then closes
 * the panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class TaskOptions : MonoBehaviour
{
    [Header("背景")]
    public Image bgImage;

    [Header("边框选项")]
    public RectTransform sideRect;

    [Header("初始位置")]
    public Vector3 startPos;

    [Header("终点位置")]
    public Vector3 endPos;

    [Header("目标透明度")]
    [Range(0, 1)]
    public float endAlpha;

    [Header("界面显隐时长")]
    public float totalTimer = 0.25f; //界面移动时长

    [Header("红点提示_任务")]
    public GameObject taskRedPoint;

    private MoveState _state;

    /// <summary>
    /// Each enable resets the panel to closed, so it always reappears collapsed.
    /// </summary>
    private void OnEnable()
    {
        bgImage.gameObject.SetActive(false);
        sideRect.anchoredPosition3D = startPos;
        _state = MoveState.Start;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    private void RefreshRedPoint()
    {
        // The dot is written on each pass, and the loop stops at the first pending task so the dot
        // stays on. If no task is pending, pass 11 leaves it off.
        for( int i = 1; i < 12; ++i )
        {
            TaskAwardInfo info;

            bool isShow = TaskMgr.Instance.ShowTaskNumber( i, out info );
            bool isFinish = TaskMgr.Instance.IsFinishTask( i );

            taskRedPoint.SetActive( isShow && !isFinish );

            if( isShow && !isFinish )
            {
                break;
            }
        }
    }

    //收起选项
    private IEnumerator CloseOptions()
    {
        yield return null;

        _state = MoveState.Moving;

        float timer = 0;

        // Each frame lerps from the current value toward the target with a growing t. For example,
        // with totalTimer 0.25 and deltaTime 0.05, t goes 0.2, 0.4 and so on to 1.0, which lands
        // exactly. The loop ends as soon as either the position or the alpha is within tolerance.
        while( Mathf.Abs( Vector3.Distance( sideRect.anchoredPosition3D, startPos ) ) > 0.1f && Mathf.Abs( bgImage.color.a ) > 0.002f )
        {
            timer += Time.deltaTime;
            timer = Mathf.Min( timer, totalTimer );
            sideRect.anchoredPosition3D = Vector3.Lerp( sideRect.anchoredPosition3D, startPos, timer / totalTimer );
            bgImage.color = new Color( 0, 0, 0, Mathf.Lerp( bgImage.color.a, 0, timer / totalTimer ) );

            yield return null;
        }

        // Snaps to the exact endpoints because the loop stops only within tolerance. The
        // background is deactivated once closed.
        sideRect.anchoredPosition3D = startPos;
        bgImage.color = new Color( 0, 0, 0, 0 );
        bgImage.gameObject.SetActive( false );

        _state = MoveState.Start;
    }

	//展开选项
    private IEnumerator OpenOptions()
    {
        RefreshRedPoint();

        yield return null;

        // Alpha is reset to zero before activation so the fade starts transparent.
        bgImage.color = new Color( 0, 0, 0, 0 );
        bgImage.gameObject.SetActive( true );

        _state = MoveState.Moving;

        float timer = 0;

        while( Mathf.Abs( Vector3.Distance( sideRect.anchoredPosition3D, endPos ) ) > 0.1f && Mathf.Abs( bgImage.color.a - endAlpha ) > 0.002f )
        {
            timer += Time.deltaTime;
            timer = Mathf.Min( timer, totalTimer );
            sideRect.anchoredPosition3D = Vector3.Lerp( sideRect.anchoredPosition3D, endPos, timer / totalTimer );
            bgImage.color = new Color( 0, 0, 0, Mathf.Lerp( bgImage.color.a, endAlpha, timer / totalTimer ) );

            yield return null;
        }

        sideRect.anchoredPosition3D = endPos;
        bgImage.color = new Color( 0, 0, 0, endAlpha );

        // End marks the panel as open, so the next toggle closes it.
        _state = MoveState.End;
    }

    public void Btn_OnShowOrCloseClick()
    {
        if( _state == MoveState.Moving )
        {
            return;
        }

        if( _state == MoveState.Start )
        {
            StartCoroutine( OpenOptions() );
        }
        else
        {
            StartCoroutine( CloseOptions() );
        }
    }

    public void Btn_OnSignInClick()
    {
        if( _state == MoveState.Moving )
        {
            return;
        }

        UIMgr.Instance.ShowDlg( UIDlgId.SignInDlg );

        // If the panel is already closed, the close loop exits at once because alpha is zero, and
        // it only snaps to startPos.
        StartCoroutine( CloseOptions() );
    }

    public void Btn_OnTaskClick()
    {
        if( _state == MoveState.Moving )
        {
            return;
        }

        UIMgr.Instance.ShowDlg( UIDlgId.TaskDlg );

        StartCoroutine( CloseOptions() );
    }

    public void Btn_OnTimePropClick()
    {
        if( _state == MoveState.Moving )
        {
            return;
        }

        UIMgr.Instance.ShowDlg( UIDlgId.TimePropDlg );

        StartCoroutine( CloseOptions() );
    }
}
