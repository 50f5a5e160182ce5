/*
 * Shows the player's box keys in a dialog. On enable it opens through DlgAction and subscribes to
 * parameter changes, which SetParam ignores. It then starts a coroutine that shows one key image
 * per owned key and pulses each image in turn. One button closes the dialog and the other only
 * shows a floating tip text.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Params;
using UnityEngine;
using UnityEngine.UI;

public class KeyContainerTip : MonoBehaviour
{
    [Header("钥匙列表")] public Image[] keyImages;
    private DlgAction _dlgAction;
    private NewUITip _tip;

    private void Awake()
    {
        _dlgAction = GetComponent<DlgAction>();
        _tip = GetComponent<NewUITip>();
    }

    private void OnEnable()
    {
        _dlgAction.Show();
        _tip.onParamChange += SetParam;
        StartCoroutine(InitKeyImage());
    }

    private void OnDisable()
    {
        _tip.onParamChange -= SetParam;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void SetParam(Params.Params mParam)
    {
    }

    public void Btn_OnSureClick()
    {
        _dlgAction.Hide();
    }

    public void Btn_OnBoxCreateHintClick()
    {
        UIEffectMgr.Instance.CreateShowTipText("钥匙不足!");
    }

    IEnumerator InitKeyImage()
    {
        long keyNumber = CurrencyMgr.Instance.GetBoxKey;
        for (int i = 0; i < keyImages.Length; i++)
        {
            // With 2 keys and 5 images, images 0 and 1 show; with 0 keys all are hidden.
            keyImages[i].gameObject.SetActive(i < keyNumber);
        }

        // This loop covers every image, hidden ones too. Each colour fade lasts 0.3 s, and the
        // parent scales to 1.2 and back in 0.15 s each way. The 0.3 s wait keeps the pulses one
        // after another, so 5 images take 1.5 s.
        for (int i = 0; i < keyImages.Length; i++)
        {
            keyImages[i].DOColor(Color.white, 0.3f);
            Sequence sq = DOTween.Sequence();
            sq.Append(keyImages[i].transform.parent.DOScale(1.2f, 0.15f));
            sq.Append(keyImages[i].transform.parent.DOScale(1f, 0.15f));
            yield return new WaitForSeconds(0.3f);
        }
    }
}
