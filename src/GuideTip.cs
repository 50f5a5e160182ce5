/*
 * Drives the step-by-step tutorial overlay. GuideMgr's OnGuideEvent calls Refresh with a
 * GuideStep, which shows only the matching guideList entry. Refresh then starts a coroutine that
 * places the finger image over GuideMgr's current target and plays a tap or a move animation. The
 * target's world position is turned into an offset from the centre of the canvas that is cached
 * from UIMgr in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideTip : MonoBehaviour {

    [Header("手指图片")]
    public Image handImage;
    [Header("提示位置")]
    public RectTransform hintTextRect;

    [Header("引导步骤")]
    public List<GameObject> guideList;

    private GuideStep guideStatue;
    private Canvas canvas;
    void Awake()
    {
        canvas = UIMgr.Instance.GetComponent<Canvas>();
    }
    void OnEnable()
    {
        GuideMgr.Instance.OnGuideEvent += Refresh;
    }

    void OnDisable()
    {
        GuideMgr.Instance.OnGuideEvent -= Refresh;
    }

    public void Refresh(GuideStep step)
    {
        guideStatue = step;
        for (int i = 0; i < guideList.Count; i++)
        {
            // The list index is the step value minus one, so a step of 1 shows element 0; a value
            // of 0 or above Count leaves every entry hidden.
            guideList[i].SetActive(i == (int)guideStatue-1);
        }
        // Each call starts a new coroutine, and none of the earlier ones are stopped.
        StartCoroutine(FingerAnimationPlay());
    }

    IEnumerator FingerAnimationPlay()
    {
        // Yielding a plain value resumes on the next frame, so the target is read one frame after
        // Refresh.
        yield return Time.deltaTime;

        Vector3 btnPos = WorldToScreen(GuideMgr.Instance.TargetGuideDriver.transform);

        switch (guideStatue)
        {
                
            case GuideStep.One_FirstPlayGame:
                handImage.rectTransform.anchoredPosition3D = btnPos;
                handImage.GetComponent<FingerControl>().InputAnimation(btnPos);
                break;
            case GuideStep.Two_PlayGame:
                // This step and Finish leave the finger where it was and start no animation.
                break;
            case GuideStep.Three_FastBuy:
                handImage.rectTransform.anchoredPosition3D = btnPos;
                handImage.GetComponent<FingerControl>().InputAnimation(btnPos);
                break;
            case GuideStep.Four_FirstMerge:
                handImage.rectTransform.anchoredPosition3D = btnPos;
                handImage.GetComponent<FingerControl>().MoveAnimation(btnPos);
                break;
            case GuideStep.Finish:
                break;
        }
    }

    private Vector3 WorldToScreen(Transform trans)
    {
        RectTransform canvasTrans = canvas.GetComponent<RectTransform>();
        // Needs canvas.worldCamera set, or this line has no camera to project with.
        Vector2 viewportPos = canvas.worldCamera.WorldToViewportPoint(trans.position);
        // The viewport point is scaled to canvas size and shifted by half. On a 1080x1920 canvas,
        // viewport (0.5, 0.5) gives (0, 0) and viewport (1, 1) gives (540, 960).
        Vector2 screen = new Vector2(viewportPos.x * canvasTrans.sizeDelta.x - canvasTrans.sizeDelta.x * 0.5f, viewportPos.y * canvasTrans.sizeDelta.y - canvasTrans.sizeDelta.y * 0.5f);
        return screen;
    }
}
