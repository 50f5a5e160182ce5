/*
 * Shakes the camera by jittering its viewport rect while a countdown runs. VibrateCamera sets the
 * strength coefficient and the duration. Each frame, Update calls UpdateCameraVibration, which
 * shifts the rect by a random offset and counts the timer down. When the timer runs out, it puts
 * the full-screen rect back. Other scripts reach this component through the static Instance, which
 * Awake sets.
 */
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{
    public static CameraBehavior Instance;
    public Camera camera;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
    }

    void Update()
    {
        UpdateCameraVibration();
    }

    [Header("相机震动基准数值")] public float BaseVibrateAmplitude = 0.01f;
    //震动计时
    private float VibrationTimer;
    private bool IsVibrating;

    //设定相机震动
    private float CurrentVibrateCoeff = 1f;
    private float speed = 10f;

    //相机震动实现
    private void UpdateCameraVibration()
    {
        if (!IsVibrating)
            return;

        //采用水平震幅
        float maxAmplitude = BaseVibrateAmplitude * CurrentVibrateCoeff;
        // Random.value lies in [0,1], so each offset falls within plus or minus half the
        // amplitude; for example, base 0.01 times coeff 2 gives offsets up to ±0.01.
        float offsetX = (UnityEngine.Random.value - 0.5f) * maxAmplitude;
        float offsetY = (UnityEngine.Random.value - 0.5f) * maxAmplitude;
        camera.rect = new Rect(offsetX, offsetY, 1, 1);

        // Stopwatch
        VibrationTimer -= Time.deltaTime;
        // The timer can overshoot below zero by the last frame's delta, so EndCameraVibration sets
        // it back to 0.
        if (VibrationTimer <= 0)
            EndCameraVibration();
    }

    private void EndCameraVibration()
    {
        IsVibrating = false;
        VibrationTimer = 0f;
        camera.rect = new Rect(0, 0, 1, 1);
    }

    /// <summary>
    /// A call during a shake replaces the coefficient and restarts the duration rather than adding
    /// to them.
    /// </summary>
    public void VibrateCamera(float VibrateCoeff, float VibrateSeconds)
    {
        //更新震动参数
        IsVibrating = true;
        //使用震幅系数
        CurrentVibrateCoeff = VibrateCoeff;
        VibrationTimer = VibrateSeconds;
    }
}
