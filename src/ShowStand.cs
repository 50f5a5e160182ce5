/*
 * Shows one plane model on a stand under planePos. The model slowly spins by itself until
 * SetTouchActive(true) switches Update to touch input: one finger rotates the stand, and two
 * fingers pinch the camera's field of view within 20 to 35. InitData mounts the model for the
 * current level once. ReplacePlaneMode swaps in a model by index and tells PlaneMergeMgr. The
 * "_merge_camera" clip is played forwards or backwards, and OnGUI prints touch debug values while
 * isOnGUIOpen is set.
 */
using DG.Tweening;
using UnityEngine;

public class ShowStand : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last ShowStand to wake is the one other code reaches.
    /// </summary>
    public static ShowStand Instance;

    [Header("飞机位置")] public Transform planePos;
    
    [Header("转速")]
    public float rotateSpeed;
    

    [Header("相机")] public Animation cameraAnimation;

    [Header("整体模型")] public Transform controlTrans;

    /// <summary>
    /// The model now on the stand; InitData returns early while it is set, and ReplacePlaneMode
    /// destroys it before mounting the next one.
    /// </summary>
    private GameObject curModes;
    /// <summary>
    /// Chooses the branch in Update: false spins the stand automatically, true reads gestures; only
    /// SetTouchActive changes it.
    /// </summary>
    private bool isTouch;

    private Touch oldTouch1; //上次触摸点1
    private Touch oldTouch2; //上次触摸点2

    /// <summary>
    /// Last pinch distance change in pixels; multiplied by scalingSpeed before it is taken off the
    /// field of view.
    /// </summary>
    private float fieldOffset;

    /// <summary>
    /// Gates the OnGUI debug labels and is reset to false on every enable.
    /// </summary>
    private bool isOnGUIOpen;

    private float oldDistance;
    private float newDistance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        isOnGUIOpen = false;
    }

    // Use this for initialization
    private void Start()
    {
        InitData();
    }

    // Update is called once per frame
    void Update()
    {
        if (planePos != null && !isTouch)
        {
            // Spins rotateSpeed degrees per second about local Y, e.g. 30 at 60 fps adds 0.5
            // degrees per frame.
            planePos.localEulerAngles += Vector3.up * Time.deltaTime * rotateSpeed;
        }
        else if (isTouch && 
                 Input.multiTouchEnabled)
        {
            //没有触摸点，什么都不做
            if (Input.touchCount <= 0)
                return;
            //如果只有一个触摸，查看触摸点的状态
            else if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    // Turns by the horizontal mouse axis delta times turnSpeed (50); a positive
                    // axis value turns about negative Y.
                    planePos.Rotate(Vector3.down * Input.GetAxis("Mouse X") * turnSpeed * Time.deltaTime);
                }
            }
            //两个手指放到屏幕上的状态后判断他们的放大缩小状态
            else
            {
                // Only the first two touches are read, so any further fingers are ignored.
                newTouch1 = Input.GetTouch(0);
                newTouch2 = Input.GetTouch(1);
                //如果触点1或者触点2刚开始接触屏幕
                if (newTouch2.phase == TouchPhase.Began || newTouch1.phase == TouchPhase.Began)
                {
                    //记录刚开始两个手指的触点
                    oldTouch2 = newTouch2;
                    oldTouch1 = newTouch1;
                    // On the frame a finger lands, only the baseline is stored, so the first Moved
                    // frame measures from where the fingers landed and not from stale positions.
                    return;
                }


                if (newTouch2.phase == TouchPhase.Moved || newTouch1.phase == TouchPhase.Moved)
                {
                    //计算出上次两个手指之间的距离
                    oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                    //计算出当前两个手指的触点距离
                    newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

                    //两个距离之差，为正表示放大手势，为负表示缩小手势
                    float scale = newDistance - oldDistance;
                    float delta = scale / 1000f;

                    fieldOffset = scale;

                    Vector3 oldScale = transform.localScale;
                    Vector3 offset = new Vector3(oldScale.x + delta, oldScale.y + delta,
                        oldScale.z + delta);
                    if (offset.x >= 0.05f && offset.y >= 0.05f && offset.z >= 0.05f)
                    {
                        offset = Vector3.one * Mathf.Clamp(offset.x, minScale, maxScale);
                    }


                    // Example: fingers going from 200 to 300 pixels apart give a scale of 100, so
                    // the field of view drops by 100 × 0.02 = 2 degrees (zoom in) before the clamp
                    // to 20–35.
                    cameraAnimation.GetComponent<Camera>().fieldOfView -= fieldOffset * scalingSpeed;
                    cameraAnimation.GetComponent<Camera>().fieldOfView = Mathf.Clamp(
                        cameraAnimation.GetComponent<Camera>().fieldOfView, minFieldOfView,
                        maxFieldOfView);

                    //备份上一次触摸点的位置，用于对比
                    oldTouch1 = newTouch1;
                    // Keeping the current touches as the baseline makes each frame apply only its
                    // own change, not the total since the pinch began.
                    oldTouch2 = newTouch2;
                }
            }
        }
    }

    private void OnGUI()
    {
        if (!isOnGUIOpen)
            return;
        // The style is rebuilt on every OnGUI call; the labels are stacked 50 pixels apart from y
        // = 100.
        GUIStyle style = new GUIStyle();
        style.normal.background = null;
        style.normal.textColor = Color.red;
        style.fontSize = 30;
        GUI.Label(new Rect(0, 100, 500, 500), "oldTouch1.position : " + oldTouch1.position, style);
        GUI.Label(new Rect(0, 150, 500, 500), "oldTouch2.position : " + oldTouch2.position, style);
        GUI.Label(new Rect(0, 200, 500, 500), "oldDistance : " + oldDistance, style);
        GUI.Label(new Rect(0, 250, 500, 500), "newDistance : " + newDistance, style);

        GUI.Label(new Rect(0, 300, 500, 500), "newTouch1.position : " + newTouch1.position, style);
        GUI.Label(new Rect(0, 350, 500, 500), "newTouch2.position : " + newTouch2.position, style);
        GUI.Label(new Rect(0, 400, 500, 500), "fieldOfView : " + cameraAnimation.GetComponent<Camera>().fieldOfView, style);
    }

    private Touch newTouch1; //新的触摸点1
    private Touch newTouch2; //新的触摸点2


    private void LateUpdate()
    {
        if (isTouch && 
            Input.multiTouchEnabled)
        {
            if (Input.touchCount > 1)
            {
            }
        }
    }

    private float turnSpeed = 50f;
    private float scalingSpeed = 0.02f;
    private float minScale = 0.7f;
    private float maxScale = 1.2f;
    private float minFieldOfView = 20;
    private float maxFieldOfView = 35;

    public void ReplacePlaneMode(int index, bool isLeveUp)
    {
        // Resets the stand to -150 degrees about Y, so every new model starts at the same angle.
        planePos.localEulerAngles = new Vector3(0, -150, 0);
        if (curModes != null)
        {
            Destroy(curModes.gameObject);
            curModes = null;
        }

        // The returned object is parented to planePos and its local transform zeroed, which puts
        // it at the stand origin at unit scale.
        GameObject planeMode = PlaneMergeMgr.Instance.PlaneModeListConfig.GetPlaneMode(index);
        planeMode.SetActive(true);
        planeMode.transform.SetParent(planePos);
        planeMode.transform.localScale = Vector3.one;
        planeMode.transform.localPosition = Vector3.zero;
        planeMode.transform.localRotation = Quaternion.Euler(Vector3.zero);
        curModes = planeMode;
        // PlaneMergeMgr is told of the switch after the model is mounted; the level-up effect
        // plays only when isLeveUp is true.
        PlaneMergeMgr.Instance.SwitchPlane(index);
        if (isLeveUp)
        {
            ShowEffect();
        }
        
        //增加特效
        planeMode.GetComponent<PlaneModeParticleControl>().ParticleControl(ShowParticleType.ShowStand);
    }

    public ParticleSystem effect;

    public void ShowEffect()
    {
        if (effect != null)
        {
            // The effect object is activated first so that Play takes effect.
            effect.gameObject.SetActive(true);
            effect.Play();
        }
    }

    public void InitData()
    {
        // Stops a second model from being mounted when ReplacePlaneMode has already filled the
        // stand.
        if (curModes != null)
            return;

        GameObject planeMode =
            PlaneMergeMgr.Instance.PlaneModeListConfig.GetPlaneMode(PlaneMergeMgr.Instance.GetCurPlaneLevel);
        planeMode.SetActive(true);
        planeMode.transform.SetParent(planePos);
        planeMode.transform.localScale = Vector3.one;
        planeMode.transform.localPosition = Vector3.zero;
        planeMode.transform.localRotation = Quaternion.Euler(Vector3.zero);
        curModes = planeMode;
    }

    public void ForwardPlayAnimation()
    {
        string key = "_merge_camera";
        // Starts the clip from time 0 at normal speed.
        cameraAnimation[key].time = 0.0f;
        cameraAnimation[key].speed = 1;
        cameraAnimation.Play(key);
    }

    public void BackPlayAnimation()
    {
        // Puts the whole model back at unit scale before the camera returns.
        controlTrans.localScale = Vector3.one;
        string key = "_merge_camera";
        // Starts at the end of the clip with speed -1, so it plays in reverse back to 0.
        cameraAnimation[key].time = cameraAnimation[key].clip.length;
        cameraAnimation[key].speed = -1;
        cameraAnimation.Play(key);
    }

    public void SetTouchActive(bool _isTouch)
    {
        isTouch = _isTouch;
    }
}
