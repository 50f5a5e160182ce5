/*
 * A box in the lucky-draw dialog that uses the dialog's draw on click and reveals a jewel reward.
 * LuckDrawDlg.OpenCard supplies the jewel amount and whether this is the highest award, which
 * selects between two background sprites. A DOTween sequence then shrinks the box away and wobbles
 * the reward into place.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DrawItem : MonoBehaviour
{
    public int itemId;

    [Header("箱子")]
    public GameObject boxGo;

    [Header("奖励（钻石）")]
    public GameObject awardGo;

    [Header("钻石数量")]
    public Text jewelNumText;

    [Header("背景图片列表")]
    public Sprite[] bgSprites;

    [Header("翻牌粒子")]
    public GameObject effectGo;


    [HideInInspector]
    public LuckDrawDlg luckDrawDlg;
    [HideInInspector]
    public bool isHighestAward;

    bool isOpen;

    public void InitData()
    {
        boxGo.transform.localScale = Vector3.one;
        boxGo.SetActive(true);
        awardGo.SetActive(false);
        isOpen = false;
        effectGo.SetActive(false);
    }

    public void Btn_OnSelectBoxClick()
    {
        // The tip appears only for an unopened box when keys have run out; an opened box ignores
        // clicks silently.
        if (luckDrawDlg.keyNumber <= 0 && !isOpen)
        {
             UIEffectMgr.Instance.CreateShowTipText("钥匙不足!");
        }
        if (luckDrawDlg.keyNumber <= 0 || isOpen)
        {
            return;
        }
        long jewelNum;
        isHighestAward = luckDrawDlg.OpenCard(out jewelNum);
        // bgSprites needs at least two entries: index 1 marks the highest award, index 0 any
        // other.
        awardGo.GetComponent<Image>().sprite = isHighestAward ? bgSprites[1] : bgSprites[0];
        jewelNumText.text = "x" + jewelNum;
        isOpen = true;
        Sequence scaleSequence = DOTween.Sequence()
             .Append(boxGo.transform.DOScale(0.5f, 0.3f))
             .AppendCallback(() =>
             {
                 boxGo.SetActive(false);
                 awardGo.transform.localEulerAngles = Vector3.up * 90;
                 awardGo.SetActive(true);
                 effectGo.SetActive(true);
                 // Stopping before Play restarts the particle burst from the start even if it was
                 // still playing.
                 effectGo.GetComponent<ParticleSystem>().Stop();
                 effectGo.GetComponent<ParticleSystem>().Play();
                 SoundSys.Instance.PlaySoundByType(SoundType.OpenAwardBox);
             });

        Sequence rotateSequence = DOTween.Sequence();
        // The reward swings to -30 degrees, then to +30, then settles at 0, over 0.45s in total.
        rotateSequence.Append(scaleSequence)
              .Append(awardGo.transform.DOLocalRotate(Vector3.down*30, 0.3f))
              .Append(awardGo.transform.DOLocalRotate(Vector3.up * 30, 0.1f))
              .Append(awardGo.transform.DOLocalRotate(Vector3.zero, 0.05f))
              .AppendCallback(() =>
              {
              });
    }
}
