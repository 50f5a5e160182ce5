/*
 * Each frame, spins the object about its own z axis at rotateSpeed degrees per second and orbits
 * it around rotateCenter at revolutionSpeed. When isReturn is set, the orbit direction flips every
 * returnTimer seconds.
 */
using UnityEngine;

/// <summary>
/// 围绕中心点公转
/// </summary>
public class StarRotate : MonoBehaviour
{
    [Header("转速")]
    public float rotateSpeed;
    [Header("旋转中心")]
    public Transform rotateCenter;
    [Header("公转速度")]
    public float revolutionSpeed;
    [Header("是否顺时针")]
    public bool isClockwise = true;
    [Header("是否反转")]
    public bool isReturn;
    [Header("反转循环时间")]
    public float returnTimer = 5;
    private float curTimer;
    // Use this for initialization
    void Start()
    {
        // Only the spin is negated; revolutionSpeed keeps its sign.
        if (!isClockwise)
        {
            rotateSpeed = -rotateSpeed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 1), rotateSpeed * Time.deltaTime);
        // rotateCenter must be assigned, because its position is read every frame.
        transform.RotateAround(rotateCenter.position, Vector3.forward, revolutionSpeed * Time.deltaTime);
        if (isReturn)
        {
            if (curTimer >= returnTimer)
            {
                // Subtracting rather than zeroing carries the overshoot over. With returnTimer 5
                // and curTimer 5.02, 0.02 remains, so the flips stay on a 5-second cadence.
                curTimer -= returnTimer;
                revolutionSpeed = -revolutionSpeed;
            }
            curTimer += Time.deltaTime;
        }
    }
}
