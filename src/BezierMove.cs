/*
 * Moves a UI element along a quadratic Bezier curve from from to to, bent by one control point set
 * by skewAngle and skewRedius. Awake builds the control point and pointCount + 1 samples once.
 * Update then jumps the RectTransform from sample to sample and deactivates the object after the
 * last one.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierMove : MonoBehaviour
{
    [Header("二阶贝塞尔曲线运动")]
    [Header("起点")]
    public Vector3 from = new Vector3(0,0,0);
    [Header("目标点")]
    public Vector3 to;
    [Header("曲线上点的个数")]
    [Range(1, 10000)]
    public int pointCount = 1000;
    [Header("偏移半径")]
    public float skewRedius;
    [Header("偏移角度")]
    public float skewAngle = 0;
    [Header("运动总时长")]
    [Range(0, 10)]
    public float time = 0;
    //偏移的控制点，只有一个
    private Vector3 skewing;
    //二阶曲线上的每个点
    List<Vector3> linePointList;
    //第一个点
    int lineItem = 1;
    private float _curTimer = 0;

    private void Awake()
    {
        InitData();
    }

    private void Update()
    {
        if (lineItem < linePointList.Count)
        {
            _curTimer += Time.deltaTime;
            // With time 2 and pointCount 1000 the step interval is 0.002 s, but at most one sample
            // is taken per frame, so the trip lasts at least pointCount frames.
            if(_curTimer > time / pointCount)
            {
                _curTimer = 0;
                // Lerp with t of 1 yields the later sample, so the position is set exactly to
                // linePointList[lineItem].
                GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(linePointList[lineItem - 1], linePointList[lineItem], 1f);
                lineItem++;
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 二阶贝赛尔曲线公式 参数一：起点，参数二：控制点，参数三：目标点，参数四：贝塞尔曲线的时间。
    /// </summary>
    /// <param name="from">起点</param>
    /// <param name="skewing">控制点</param>
    /// <param name="to">终点</param>
    /// <param name="t">贝塞尔曲线的比例</param>
    Vector3 Bezier(Vector3 from, Vector3 skewing, Vector3 to, float t)
    {
        // This is nested linear interpolation: t 0 gives from, t 1 gives to, and t 0.5 gives 0.25
        // from + 0.5 skewing + 0.25 to.
        Vector3 m = (1 - t) * from + t * skewing;
        Vector3 n = (1 - t) * skewing + t * to;
        Vector3 p = (1 - t) * m + t * n;
        return p;

    }

    //初始化数据
    void InitData()
    {
        //初始化偏移的控制点
        CalculateSkewingPosition();
        //初始化路径点
        linePointList = new List<Vector3>();
        //初始化曲线上的点
        for (int i = 0; i < pointCount + 1; i++)
        {
            // Sampling pointCount + 1 values of t includes both ends; pointCount 4 gives t of 0,
            // 0.25, 0.5, 0.75 and 1.
            linePointList.Add(Bezier(from, skewing, to, (float)i / pointCount));
        }
    }

    /// <summary>
    /// 计算偏移的控制点
    /// </summary>
    void CalculateSkewingPosition()
    {
        //偏移点=起始点方向向量*旋转的角度+半径
        //方向向量
        Vector3 direction = (to - from).normalized;
        //偏移方向向量
        Vector3 skewingDirection = Quaternion.AngleAxis(skewAngle, Vector3.forward) * direction;
        //偏移的距离
        Vector3 skewingMove = skewingDirection * skewRedius;
        //得到偏移的控制点
        skewing = skewingMove + from;
    }

    //调试曲线
    public void OnDrawGizmos()
    {
        // Rebuilding the samples on every gizmo draw makes inspector edits to the curve visible in
        // the editor.
        InitData();
        Gizmos.color = Color.yellow;
        for (int i = 0; i < linePointList.Count - 1; i++)
        {
            Debug.DrawLine(linePointList[i], linePointList[i + 1], Color.yellow);
        }
        Debug.DrawLine(from, skewing, Color.red);
        Debug.DrawLine(skewing, to, Color.red);
    }

}
