/*
 * Moves this object's position from fromPos to toPos along animationCurve, as a coroutine started
 * every time the object is enabled. OnEnable picks anchoredPosition3D when a RectTransform is
 * present, and localPosition otherwise. AnimationCurveMove plays one pass for Once and Loop, or a
 * pass there and back for other styles. It then restarts itself unless the style is Once.
 * Step_Start_TO_Target performs one pass and shares curTimer with the caller.
 */
using UnityEngine;
using System.Collections;

public class CurveTweenPosition : MonoBehaviour
{
    [Header("Time")]
    public float factor = 1.0f;

    [Header("From")]
	public Vector3 fromPos;

    [Header("To")]
	public Vector3 toPos;

    [Header("Curve")]
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0)); 

    [Header("PlayStyle")]
    public PlayStyle _playType;

    float curTimer = 0;

    bool isTransform = false;

    Coroutine _coroutine;

    void OnEnable()
    {
        // Checked once per enable, so adding or removing a RectTransform while enabled has no
        // effect until the next enable.
        isTransform = GetComponent<RectTransform>() != null;

        StartCoroutine(AnimationCurveMove());
    }

    void Start()
    {
    }

    void Update()
    {
    }

    IEnumerator AnimationCurveMove()
    {
        // Waits one frame before moving.
        yield return null;
        curTimer = 0;
        if (_playType == PlayStyle.Once)
            yield return StartCoroutine(Step_Start_TO_Target(fromPos, toPos,isTransform));
        else if (_playType == PlayStyle.Loop)
        {
            yield return StartCoroutine(Step_Start_TO_Target(fromPos, toPos, isTransform));
        }
        else
        {
            yield return StartCoroutine(Step_Start_TO_Target(fromPos, toPos,isTransform));
            yield return StartCoroutine(Step_Start_TO_Target(toPos, fromPos, isTransform));
        }

        // Restarting instead of looping in place means each cycle waits another frame at the yield
        // above.
        if(_playType != PlayStyle.Once)
             StartCoroutine(AnimationCurveMove());
    }

    IEnumerator Step_Start_TO_Target(Vector3 startPos, Vector3 targetPos,bool isRect)
    {
        curTimer = 0;
        if (isRect)
        {
            transform.GetComponent<RectTransform>().anchoredPosition3D = startPos;
            // The pass ends only once the object is within 0.1 units of the target.
            while (Mathf.Abs(Vector3.Distance(transform.GetComponent<RectTransform>().anchoredPosition3D, targetPos)) > 0.1f)
            {
                // Example: from (0,0,0) to (100,0,0) with a curve value of 0.3 gives (30,0,0).
                transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(startPos, targetPos, animationCurve.Evaluate(curTimer / factor));
                yield return null;
                // Time advances after the yield, so the first frame always samples the curve at 0.
                curTimer += Time.deltaTime;
            }
            // Snaps exactly onto the target, since the loop stops up to 0.1 units short.
            transform.GetComponent<RectTransform>().anchoredPosition3D = targetPos;

        }
        else
        {
            transform.localPosition = startPos;
            while (Mathf.Abs(Vector3.Distance(transform.localPosition, targetPos)) > 0.1f)
            {
                transform.localPosition = Vector3.Lerp(startPos, targetPos, animationCurve.Evaluate(curTimer / factor));
                yield return null;
                curTimer += Time.deltaTime;
            }
            transform.localPosition = targetPos;
        }
    }
}
