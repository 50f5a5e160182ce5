/*
 * Shows a guide effect when the guide manager raises an event for this driver's stage. The effect
 * hides after four seconds, when the attached Button is clicked, or when another stage's event
 * arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideStageDriver : MonoBehaviour
{
    public GuideStageType _type;

    [Header("特效控制（显/隐）")]
    public GameObject effectGo;

    private void OnEnable()
    {
        effectGo.SetActive(false);
        // Subscribing here and unsubscribing in OnDisable means only active drivers react to stage
        // events.
        GuideMgr.Instance.OnStageGuideEvent += OnGuideStageShowClick;
    }

    private void OnDisable()
    {
        GuideMgr.Instance.OnStageGuideEvent -= OnGuideStageShowClick;
    }

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            effectGo.SetActive(false);
        });
    }

    private void OnGuideStageShowClick(GuideStageType type)
    {
        if (type == _type)
        {
            effectGo.SetActive(true);
            // A later event restarts the four seconds.
            StopAllCoroutines();
            StartCoroutine(HideEffect());
            // Trash stage events show the effect without calling ChangeStageGuide.
            if(_type != GuideStageType.Trash)
            {
                GuideMgr.Instance.ChangeStageGuide(_type);
            }
        }
        else
        {
            effectGo.SetActive(false);
        }
    }

    private IEnumerator HideEffect()
    {
        // Runs only while the object stays active, and StopAllCoroutines cancels a pending hide.
        yield return new WaitForSeconds(4);
        effectGo.SetActive(false);
    }
}
