/*
 * Loops a pulse-and-wiggle animation on the button for as long as it is enabled. Each pass builds
 * a new DOTween sequence, and the coroutine waits that sequence's full duration before starting
 * the next one.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class VedioButtonAnimation : MonoBehaviour
{
    private bool isStartTween = false;
    private RectTransform rect;
    Coroutine _corotine = null;
    Sequence _sequence = null;

    void OnEnable()
    {
        rect = transform.GetComponent<RectTransform>();
        isStartTween = true;
        _corotine = this.StartCoroutine(VedioTweenConutine());
    }

    void OnDisable()
    {
        if (_corotine!=null)
        {
            this.StopCoroutine(_corotine);
        }
        // The running pulse stops too, so a re-enabled button starts one fresh sequence.
        if (_sequence != null)
        {
            _sequence.Kill();
        }
    }
    /// <summary>
    /// The loop runs while isStartTween is true. Each wait equals the length of the sequence just
    /// built, so passes never overlap.
    /// </summary>
    private IEnumerator VedioTweenConutine()
    {
        while (isStartTween)
        {
            float intervalTime =  VedioButtonDoTween();
            yield return new WaitForSeconds(intervalTime);
        }

    }

    /// <summary>
    /// The steps total 3.0 s: 0.5 + 0.2 + 0.05 + 5 × 0.1 + 0.05 + 0.2 + 1.5. The tilt swings ±5
    /// degrees around z, then returns upright.
    /// </summary>
    private float VedioButtonDoTween()
    {
        Sequence sequence = DOTween.Sequence();
        _sequence = sequence;
        sequence.Append(rect.DOScale(1.0f, 0.5f));

        sequence.Append(rect.DOScale(1.3f, 0.2f));

        float angle = 5;

        sequence.Append(rect.DORotate(Vector3.forward * angle, 0.05f));

        sequence.Append(rect.DORotate(Vector3.back * angle, 0.1f));

        sequence.Append(rect.DORotate(Vector3.forward * angle, 0.1f));

        sequence.Append(rect.DORotate(Vector3.back * angle, 0.1f));

        sequence.Append(rect.DORotate(Vector3.forward * angle, 0.1f));

        sequence.Append(rect.DORotate(Vector3.back * angle, 0.1f));

        sequence.Append(rect.DORotate(Vector3.zero * angle, 0.05f));

        sequence.Append(rect.DOScale(1.0f, 0.2f));

        // The scale is already 1.0 at this point, so this step acts as a 1.5 s pause before the
        // next pass.
        sequence.Append(this.transform.DOScale(1.0f, 1.5f));

        return sequence.Duration(true);
    }

}
