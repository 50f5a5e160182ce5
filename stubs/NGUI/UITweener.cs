// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenRotation, RealTime), which
// no package registry serves: they run while enabled and restart when enabled again.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    [System.NonSerialized] private float _elapsed;

    protected virtual void OnEnable() { _elapsed = 0f; Sample(0f); }

    protected virtual void Update()
    {
        // Elapsed time is always unscaled here, whereas NGUI's tweens follow scaled time when
        // their ignoreTimeScale flag is cleared.
        _elapsed += Time.unscaledDeltaTime;
        float f = duration <= 0 ? 1f : _elapsed / duration;
        if (style == Style.Once && f >= 1f)
        {
            Sample(1f);
            enabled = false;
            return;
        }
        if (style == Style.Loop) f -= Mathf.FloorToInt(f);
        if (style == Style.PingPong) { f %= 2f; if (f > 1f) f = 2f - f; }
        Sample(f);
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) { transform.localPosition = Vector3.LerpUnclamped(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) { transform.localScale = Vector3.LerpUnclamped(from, to, factor); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) { transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor)); }
}

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
}
