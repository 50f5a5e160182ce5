/*
 * One face-down reward card that flips with a DOTween sequence when opened. Opening marks the
 * owning CardGroup as selected, which blocks taps on its other cards, while CardGroup can still
 * call OpenCard directly to reveal them all. The reward is added to currency at once rather than
 * after the animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CardItem : MonoBehaviour {

    [Header("奖励类型")]
    public CardInfo _cardInfo;

    [Header("扫光")]
    public GameObject lightGo;

    [Header("奖励牌正面")]
    public GameObject fontGo;

    [Header("钻石icon")]
    public GameObject jewelGo;

    [Header("钥匙icon")]
    public GameObject keyGo;

    [Header("奖励数量")]
    public Text awardNumText;

    [Header("背面")]
    public GameObject backGo;


    [HideInInspector]
    public CardGroup _cardGroup;

    bool isOpen;
    
    public void InitData()
    {
        backGo.transform.localEulerAngles = Vector3.zero;
        isOpen = false;
        // Puts the light object back 210 units above its anchor before each draw.
        lightGo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.up * 210;
        lightGo.SetActive(true);
        fontGo.SetActive(false);
        backGo.SetActive(true);

        bool isJewel = _cardInfo.currencyType == CurrencyType.Jewel;
        jewelGo.SetActive(isJewel);
        keyGo.SetActive(!isJewel);

        awardNumText.text = "x" + _cardInfo.number;
    }

    public void Btn_OnSelectCardClick()
    {
        if (_cardGroup.isSelect)
        {
            return;
        }
        OpenCard();
    }

    public void OpenCard()
    {
        if (isOpen)
        {
            return;
        }
        _cardGroup.isSelect = true;
        isOpen = true;

        // The back squashes to 0.8 and back in 0.3s, then turns to -90 degrees on y in 0.3s. The
        // front replaces it at -90 and turns to 0 in 0.3s, so the card appears to flip through
        // edge-on over 0.9s.
        Sequence scaleSequence = DOTween.Sequence()
            .Append(backGo.transform.DOScale(0.8f, 0.2f))
            .Append(backGo.transform.DOScale(1, 0.1f))
            .Append(backGo.transform.DOLocalRotateQuaternion(Quaternion.Euler(Vector3.down * 90), 0.3f))
            .AppendCallback(() => 
        {
            fontGo.transform.localEulerAngles = Vector3.down * 90;
            backGo.SetActive(false);
            fontGo.SetActive(true);
            SoundSys.Instance.PlaySoundByType(SoundType.DrawCard);
        });

        Sequence rotateSequence = DOTween.Sequence();
       rotateSequence.Append(scaleSequence).Append(fontGo.transform.DOLocalRotateQuaternion(Quaternion.Euler(Vector3.zero), 0.3f));
        _cardGroup.BrforeOpenCard(_cardInfo.currencyType);
        CurrencyMgr.Instance.AddCurrency(_cardInfo.currencyType, _cardInfo.number);
    }
}
