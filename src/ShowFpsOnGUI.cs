/*
 * Caps the app at 40 fps on Awake and, when displayFPSInfo is set, shows a frames-per-second label
 * in the top-left corner, averaged over windows of f_UpdateInterval seconds.
 */
using UnityEngine;

public class ShowFpsOnGUI : MonoBehaviour
{
    public float f_UpdateInterval = 0.5f;
    float f_LastInterval;
    int i_Frames = 0;
    float f_Fps;
    public bool displayFPSInfo=false;

    void Awake()
    {
        Application.targetFrameRate = 40;
    }

    void Start()
    {
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
    }

    void OnGUI()
    {
        if (!displayFPSInfo) return;
        GUIStyle style = new GUIStyle();
        style.normal.background = null;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
        style.fontSize = 20;
        GUI.Label(new Rect(0, 0, 500, 500), "FPS:" + f_Fps.ToString("f2"), style);
    }

    void Update()
    {
        if (!displayFPSInfo) return;
        ++i_Frames;
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            // Average over the window: 20 frames in 0.5 s gives 40 fps. The count and window start
            // are then reset.
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
        }
    }
}
