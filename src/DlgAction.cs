/*
 * Pops the target transform in with a grow, overshoot and settle scale sequence, and pops it out
 * with a brief swell, then a shrink to zero, after which this component's GameObject is
 * deactivated. Each call builds a new DOTween sequence.
 */
using DG.Tweening;
using UnityEngine;

public class DlgAction : MonoBehaviour
{
    public Transform target;

    public void Show()
    {
        var seq = DOTween.Sequence();
        // Scale is reset first, so the pop always starts from 0.2 whatever the current scale is.
        target.localScale = new Vector3(.2f, .2f, .2f);

        seq.Append(target.DOScale(new Vector3(1.2f, 1.2f, 1.2f), .2f).SetEase(Ease.Unset));

        seq.Append(target.DOScale(new Vector3(0.9f, 0.9f, 0.9f), .1f));

        seq.Append(target.DOScale(new Vector3(1f, 1f, 1f), .05f));
    }

    public void Hide(bool isGuide = false)
    {
        var seq = DOTween.Sequence();
        target.localScale = new Vector3(1, 1, 1);

        seq.Append(target.DOScale(new Vector3(1.2f, 1.2f, 1.2f), .1f));

        seq.Append(target.DOScale(new Vector3(0, 0, 0), .1f));

        seq.AppendCallback(() => 
        {
            gameObject.SetActive(false);
        });
    }

    public void OnEnable()
    {
       
    }

    // Use this for initialization
    void Start()
    {
         
    }

    // Update is called once per frame
    void Update()
    {

    }
}
