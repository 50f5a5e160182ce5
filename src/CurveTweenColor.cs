/*
 * Animates the color of a Text or Image on the same object from fromColor to toColor along
 * animationCurve over factor seconds, starting each time the object is enabled. OnEnable records
 * which of the two components exist and launches AnimationCurveMove. AnimationCurveMove picks the
 * direction of each pass by PlayStyle and runs Step_Start_TO_Target for every leg. Except with
 * Once, it starts a fresh copy of itself when it finishes, so playback repeats.
 */
using UnityEngine; using System.Collections; using UnityEngine.UI;

public class CurveTweenColor : MonoBehaviour
{
    [Header("From")]
    public Color fromColor;

    [Header("To")]
    public Color toColor;

    //播放时间
    [Header("Time")]
    public float factor = 1;

    //文本动画曲线
    [Header("Curve")]
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    [Header("PlayStyle")]
    public PlayStyle _playType;

    private float curTimer;

    /// <summary>
    /// Both can be true; each step then tweens the Text to completion before it tweens the Image.
    /// </summary>
    private bool isText, isImage;

    //用于保存协同的
    private Coroutine _coroutine;

    void OnEnable()
    {
        //图片或者文本选择一个
        isText = GetComponent<Text>() != null;
        isImage = GetComponent<Image>() != null;

        if (isText || isImage)
        {
            StartCoroutine(AnimationCurveMove());
        }
        else
        {
            Debugger.LogError("Can't find Text or Image component!");
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    IEnumerator AnimationCurveMove()
    {
        yield return null;
        curTimer = 0;

        // Any style other than Once or Loop plays forward and then back.
        if (_playType == PlayStyle.Once)
        {
            yield return StartCoroutine(Step_Start_TO_Target(fromColor, toColor));
        }
        else if (_playType == PlayStyle.Loop)
        {
            yield return StartCoroutine(Step_Start_TO_Target(fromColor, toColor));
        }
        else
        {
            yield return StartCoroutine(Step_Start_TO_Target(fromColor, toColor));
            yield return StartCoroutine(Step_Start_TO_Target(toColor, fromColor));
        }

        // Repeating starts a new coroutine instance rather than looping in place. Each Loop cycle
        // snaps back to fromColor at its start, while the other non-Once styles have already
        // returned there through their reverse leg.
        if (_playType != PlayStyle.Once)
        {
            StartCoroutine(AnimationCurveMove());
        }

    }

    IEnumerator Step_Start_TO_Target(Color startColor, Color targetColor)
    {
        curTimer = 0;
        if (isText == true)
        {
            transform.GetComponent<Text>().color = startColor;
            // Runs until every channel is within 0.01 of the target, so completion depends on the
            // curve reaching about 1. For example, with the default curve and factor 2, the ratio
            // after 1 second is 0.5 and the color is halfway.
            while (Mathf.Abs(transform.GetComponent<Text>().color.r - targetColor.r) > 0.01 ||
                    Mathf.Abs(transform.GetComponent<Text>().color.g - targetColor.g) > 0.01 ||
                    Mathf.Abs(transform.GetComponent<Text>().color.b - targetColor.b) > 0.01 ||
                    Mathf.Abs(transform.GetComponent<Text>().color.a - targetColor.a) > 0.01)
            {
                transform.GetComponent<Text>().color = Color.Lerp(startColor, targetColor, animationCurve.Evaluate(curTimer / factor));
                yield return null;
                curTimer += Time.deltaTime;
            }
            // Snaps to the exact target, removing the up-to-0.01 residue the exit test allows.
            transform.GetComponent<Text>().color = targetColor;
        }
        if (isImage == true)
        {
            transform.GetComponent<Image>().color = startColor;
            while (Mathf.Abs(transform.GetComponent<Image>().color.r - targetColor.r) > 0.01 ||
                   Mathf.Abs(transform.GetComponent<Image>().color.g - targetColor.g) > 0.01 ||
                   Mathf.Abs(transform.GetComponent<Image>().color.b - targetColor.b) > 0.01 ||
                   Mathf.Abs(transform.GetComponent<Image>().color.a - targetColor.a) > 0.01)
            {
                transform.GetComponent<Image>().color = Color.Lerp(startColor, targetColor, animationCurve.Evaluate(curTimer / factor));
                yield return null;
                curTimer += Time.deltaTime;
            }
            transform.GetComponent<Image>().color = targetColor;
        }
    }

}
