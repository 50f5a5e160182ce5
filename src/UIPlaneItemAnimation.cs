/*
 * Animates a UI item with DOTween. Show fades the image in and pops the object's scale from 0.2 to
 * 1.4, 0.8, then 1.0, and then runs an optional callback; pressing M calls Show. The exchange
 * methods play a quick 1.3x bounce, and one also slides the image between two positions.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class UIPlaneItemAnimation : MonoBehaviour
{
    public Image image;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            Show();
        }
    }

    public void Show(Action cb = null)
    {
        // The 0.35 s fade matches the scale sequence's total of 0.2 + 0.1 + 0.05 s, so both end
        // together.
        Fade(0, 1, 0.35f);

        var seq = DOTween.Sequence();
        transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        seq.Append(transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.2f));
        seq.Append(transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f));
        seq.Append(transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.05f));

        // The callback fires only after the last scale step ends; a null cb is skipped.
        seq.AppendCallback(() => { cb?.Invoke(); });
    }

    public void Fade(float from, float to, float duration)
    {
        // RGB is reset to white and alpha forced to from before fading, which discards any tint.
        image.color = new Color(1, 1, 1, from);
        image.DOFade(to, duration);
    }

    public void ExChange_StartToAccept()
    {
        transform.localScale = Vector3.one;
        var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.1f).SetEase(Ease.InCubic));
        seq.Append(transform.DOScale(Vector3.one, 0.05f));
    }

    public void ExChange_AcceptToStart(Vector3 startPos, Vector3 targetPos)
    {
        image.transform.position = startPos;
        image.rectTransform.DOMove(targetPos, 0.15f).SetEase(Ease.InCubic);
        Fade(0.2f, 1, 0.15f);

        var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.1f));
        seq.Append(transform.DOScale(Vector3.one, 0.05f));
    }

    public void ImageScaleTween(Vector3 from, Vector3 to, float duration)
    {
        transform.localScale = from;
        transform.DOScale(to, duration);
    }

    public void GarbageCollection()
    {
    }
}
